using System.Collections;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Full-screen cover for scene changes. FadeIn covers the screen, FadeOut uncovers it and
    /// hides the panel.
    /// </summary>
    public class PanelFade : MonoBehaviour
    {
        [SerializeField] private CanvasGroup m_canvasGroup;
        [SerializeField] private float m_fadeTime = 0.5f;

        public IEnumerator FadeIn()
        {
            yield return m_canvasGroup.FadeToAlpha(1f, m_fadeTime);
        }

        /// <summary>
        /// The loading screen hides this panel, so it is shown again before it fades.
        /// </summary>
        public IEnumerator FadeOut()
        {
            gameObject.SetActive(true);
            yield return m_canvasGroup.FadeToAlpha(0f, m_fadeTime);
            gameObject.SetActive(false);
        }
    }
}
