/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace ELLEDEX
{
	public class UIUnitBuilding : MonoBehaviour
	{
		//建筑信息
	}
}
