/*
 * Mirrors scene loading progress on a slider and a percent label, listening to the loading event
 * only while enabled, so the handler is removed when the screen hides.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    /// <summary>
    /// Loading screen. While shown it follows GameEvent.OnSceneLoading: 0.5 gives a half bar and
    /// "50%".
    /// </summary>
    public class PanelLoadScene : MonoBehaviour
    {
        [SerializeField] private Slider m_slider;
        [SerializeField] private TextMeshProUGUI m_textProgress;

        private void OnEnable()
        {
            GameEvent.OnSceneLoading += OnSceneLoading;
        }

        private void OnDisable()
        {
            GameEvent.OnSceneLoading -= OnSceneLoading;
        }

        private void OnSceneLoading(float progress)
        {
            m_slider.value = progress;
            // Rounds to nearest with ties to even: 0.125 shows "12%".
            m_textProgress.text = $"{Mathf.RoundToInt(progress * 100)}%";
        }
    }
}
