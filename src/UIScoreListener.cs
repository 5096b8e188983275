/*
 * Shows the score from score-changed events, and resets the text to 0 each time the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UIScoreListener : MonoBehaviour
	{
		[SerializeField]
		private Text m_text;
		private void OnEnable()
		{
			m_text.text = "0";
			GameEvent.OnScoreChanged += OnScoreChanged;
		}

		private void OnDisable()
		{
			GameEvent.OnScoreChanged -= OnScoreChanged;
		}

		private void OnScoreChanged(int score)
		{
			m_text.text = $"{score}";
		}
	}
}
