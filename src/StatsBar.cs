using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    /// <summary>
    /// Value bar: the fill is current over max, so 30 of 120 gives 0.25. A value above max shows
    /// a full bar.
    /// </summary>
    public class StatsBar : MonoBehaviour
    {
        [SerializeField] private Image m_fillImage;

        /// <summary>
        /// Shows the bar with its starting value.
        /// </summary>
        public void Initialize(long currentValue, long maxValue)
        {
            gameObject.SetActive(true);
            UpdateStats(currentValue, maxValue);
        }

        public void UpdateStats(long currentValue, long maxValue)
        {
            m_fillImage.fillAmount = (float)currentValue / maxValue;
        }
    }

    /// <summary>
    /// Boss hp bar, started by the boss on enable and updated on each hit.
    /// </summary>
    public class BossHealthBar : StatsBar
    {
    }

    /// <summary>
    /// Hp bar over a unit or a building.
    /// </summary>
    public class HealthBar : StatsBar
    {
        public void SetHealth(long currentHp, long maxHp)
        {
            UpdateStats(currentHp, maxHp);
        }
    }
}
