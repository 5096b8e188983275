/*
 * Shows the unit capacity in a label: it is read from the game manager at start, then replaced by
 * each value the capacity event sends while enabled.
 */
using TMPro;
using UnityEngine;

namespace ELLEDEX
{
	public class UIPopulationCapacityListener : MonoBehaviour

	{
		public TextMeshProUGUI m_value;

		private void Start()
	    {
			// Start shows the capacity; the event later refreshes it.
			m_value.text = $"{GameManager.Instance.UnitCapacity}";
		}

		private void OnEnable()
		{
			GameEvent.OnPopulationCapacityChanged += OnPopulationCapacityChanged;
		}

		private void OnDisable()
		{
			GameEvent.OnPopulationCapacityChanged -= OnPopulationCapacityChanged;
		}

		private void OnPopulationCapacityChanged(int value)
		{
			// 刷新市民容量节点
			m_value.text = $"{value}";
		}

	}
}
