/*
 * Shows the unit count in a label: it is read from the game manager at start, then replaced by
 * each value the population event sends while enabled.
 */
using TMPro;
using UnityEngine;

namespace ELLEDEX
{
	public class UIPopulationListener : MonoBehaviour
	{
		public TextMeshProUGUI m_value;


		private void Start()
		{
			// Start shows the population; the event later refreshes it.
			m_value.text = $"{GameManager.Instance.UnitCount}";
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
