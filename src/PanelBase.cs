using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Base of the panels UIManager opens by name. Opening shows the panel and closing hides it,
    /// so UIManager.IsOpen can read the active flag.
    /// </summary>
    public class PanelBase : MonoBehaviour
    {
        private string m_panelName;

        /// <summary>
        /// Runs once, right after the prefab is instantiated. The instance is named after its
        /// prefab, "PanelEquip(Clone)", so the prefab's name is the key it was opened under.
        /// </summary>
        public virtual void OnInit()
        {
            m_panelName = name.Replace("(Clone)", "");
        }

        public virtual void OnOpen()
        {
            gameObject.SetActive(true);
        }

        public virtual void OnClose()
        {
            gameObject.SetActive(false);
        }

        public string GetPanelName()
        {
            return m_panelName;
        }
    }
}
