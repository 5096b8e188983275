using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    /// <summary>
    /// Kill progress toward the next reward of a level's ShowByKillMonster. With rewards at 5 and
    /// then 10 more kills, 7 kills show "7/15".
    /// </summary>
    public class PanelKillMonster : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_textCount;
        [SerializeField] private Image m_fillImage;

        private ShowByKillMonster m_data;

        /// <summary>
        /// The panel shows only while the level that set it is loaded.
        /// </summary>
        private void Update()
        {
            if (m_data == null)
            {
                gameObject.SetActive(false);
            }
        }

        public void SetData(ShowByKillMonster data)
        {
            m_data = data;
            gameObject.SetActive(true);
            Refresh(0);
        }

        /// <summary>
        /// The target adds up the counts up to the first reward not yet shown, or all of them
        /// once every reward is shown.
        /// </summary>
        public void Refresh(int deadEnemy)
        {
            int target = 0;
            foreach (var item in m_data.List)
            {
                target += item.m_count;
                if (!item.m_alreadyShow)
                {
                    break;
                }
            }
            m_textCount.text = $"{deadEnemy}/{target}";
            m_fillImage.fillAmount = (float)deadEnemy / target;
        }
    }
}
