/*
 * Keeps a label showing the player's level, set when enabled and at start and rewritten on each
 * level-up event while enabled.
 */
using TMPro;
using UnityEngine;

namespace ELLEDEX
{
	public class UILevelListener : MonoBehaviour
	{
		public TextMeshProUGUI m_value;

		private void Start()
	    {
	        if (PlayerController.Instance != null)
	        {
				m_value.text = $"{PlayerController.Instance.Player.Level}";
			}
		}

		private void OnEnable()
		{
			GameEvent.OnLevelUp += OnLevelChanged;
			// Shows the player's level on every enable, or 1 before a player controller exists.
			m_value.text = PlayerController.Instance != null ? $"{PlayerController.Instance.Player.Level}" : "1";
	    }

		private void OnDisable()
		{
			GameEvent.OnLevelUp -= OnLevelChanged;
		}

		/// <summary>
		/// The level-up event carries no value, so the level is read from the player again.
		/// </summary>
		private void OnLevelChanged()
	    {
			m_value.text = $"{PlayerController.Instance.Player.Level}";
	    }
	}
}
