using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    // This class is responsible for opening or closing a panel when a button is clicked.
    public class UIOpenPanel : MonoBehaviour
    {
        [Tooltip("Set the Panel Name")]
        public string PanelName = "PanelEquip";    

        // Getting the reference to the Button component in the awake method.
        Button m_button;
        private void Awake()
        {
            // Awake runs before OnEnable, so the button is cached before subscribing. Without a
            // Button on this GameObject this is null and OnEnable throws.
            m_button = GetComponent<Button>();
        }

        // Subscribing to the button's onClick event when the component is enabled.
        private void OnEnable()
        {
            m_button.onClick.AddListener(OpenPanel);
        }

        // Unsubscribing from the button's onClick event when the component is disabled.
        private void OnDisable()
        {
            // Removing on disable stops each re-enable from adding another listener, which would
            // toggle twice per click.
            m_button.onClick.RemoveListener(OpenPanel);
        }
        

        // This method opens or closes the panel based on its current state.
        private void OpenPanel()
        {
            // If the panel is already open, close it.
            if (GameManager.Instance.UIManager.IsOpen(PanelName))
            {
                GameManager.Instance.UIManager.Close(PanelName, false);
            }
            // If the panel is closed, open it.
            else
            {
                GameManager.Instance.UIManager.Open(PanelName, false, null);
            }
        }
    }
}
