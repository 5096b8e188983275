using TMPro;
using UnityEngine;

namespace ELLEDEX
{
	public class UIPopulationListener : MonoBehaviour
	{
		public TextMeshProUGUI m_value;


		private void Start()
		{
			// Start shows the capacity; the event later replaces it with the population value.
			m_value.text = $"{GameManager.Instance.UnitCapacity}";
		}

		private void OnEnable()
		{
			GameEvent.OnPopulationChanged += OnPopulationChanged;
		}

		private void OnDisable()
		{
			GameEvent.OnPopulationChanged -= OnPopulationChanged;
		}

		private void OnPopulationChanged(int value)
		{
			m_value.text = $"{value}";
		}

	}
}
