/*
 * Shows the icon from each kill-monster show event on an Image, listening only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class ShowByKillMonsterListener : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        
        private void OnEnable()
        {
            GameEvent.OnShowByKillMonster += OnShowByKillMonster;
        }

        private void OnDisable()
        {
            GameEvent.OnShowByKillMonster -= OnShowByKillMonster;
        }

        /// <summary>
        /// Uses the ShowByKillMonster type in the global namespace, not one in ELLEDEX.
        /// </summary>
        private void OnShowByKillMonster(global::ShowByKillMonster.Item data)
        {
            _icon.sprite = data.m_icon;
        }
    }

}
