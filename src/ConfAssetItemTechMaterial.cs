using UnityEngine;
using ELLEDEX;

namespace ELLEDEX
{
	/// <summary>
	/// 兵种升级使用的材料
	/// </summary>
	[CreateAssetMenu(fileName = "ConfAssetItemTechMaterial_", menuName = "MM/Tech/ConfAssetItemTechMaterial", order = 1)]
	public class ConfAssetItemTechMaterial : ConfAssetItem
	{
	}
}
