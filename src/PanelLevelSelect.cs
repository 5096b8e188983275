/*
 * Hides this panel and reactivates _showPanel when the close button is clicked or Escape is
 * pressed; both paths go through Close.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class PanelLevelSelect : MonoBehaviour
    {
        [SerializeField] Button _buttonClose;
        [SerializeField] GameObject _showPanel;

        private void Awake()
        {
            _buttonClose.onClick.AddListener(Close);
        }

        private void Close()
        {
            gameObject.SetActive(false);
            _showPanel.gameObject.SetActive(true);
        }

        void Update()
        {

            // Keyboard.current is null when no keyboard is connected, so it is checked before the
            // Escape key is read.
            if ((Keyboard.current != null) && (Keyboard.current.escapeKey.wasPressedThisFrame))
            {
                Close();
            }

        }
    }
}
