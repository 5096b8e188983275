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
			// Shows 1 on every enable; Start then overwrites it with the player's real level once,
			// if a player controller exists.
			m_value.text = "1";
	    }

		private void OnDisable()
		{
			GameEvent.OnLevelUp -= OnLevelChanged;
		}

		private void OnLevelChanged()
	    {
			m_value.text = $"{PlayerController.Instance.Player.Level}";
	    }
	}
}
