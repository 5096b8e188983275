using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// 航母
	/// </summary>
	[CreateAssetMenu(fileName = "ConfAssetMotherShip", menuName = "ELLEDEX/Ship/ConfAssetMotherShip", order = 1)]
	public class ConfAssetItemMotherShip : ConfAssetItem
	{
		/// <summary>
		/// 可停靠数量
		/// </summary>
		public int m_portNumber;

		/// <summary>
		/// 預製體
		/// </summary>
		public GameObject m_prefab;

		/// <summary>
		/// Type is set in the constructor so new assets start as MotherShip.
		/// </summary>
		public ConfAssetItemMotherShip():base()
		{
			m_type = ItemType.MotherShip;
		}

	}
}
