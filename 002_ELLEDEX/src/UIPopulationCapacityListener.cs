using TMPro;
using UnityEngine;

namespace ELLEDEX
{
	public class UIPopulationCapacityListener : MonoBehaviour

	{
		public TextMeshProUGUI m_value;

		private void Start()
	    {
			// Start shows the unit count; the event later replaces it with the capacity value.
			m_value.text = $"{GameManager.Instance.UnitCount}";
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
