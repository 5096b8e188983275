/*
 * Shows the text sent by door-button hover events, and falls back to the default prompt when that
 * text is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UITextLister : MonoBehaviour
	{
		[SerializeField]
		private Text m_text;
		[SerializeField]
		private string m_defaultText = "领主大人，请设定导航前往目的地星球";
		private void OnEnable()
		{
			GameEvent.OnMouseEnterButtonDoor += OnMouseEnterButtonDoor;
		}

		private void OnDisable()
		{
			GameEvent.OnMouseEnterButtonDoor -= OnMouseEnterButtonDoor;
		}


		private void OnMouseEnterButtonDoor(string text)
	    {
	        if (text != "")
	        {
				m_text.text = text;
			}
			else
	        {
				m_text.text = m_defaultText;
	        }
	    }
	}
}
