using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    /// <summary>
    /// Barracks panel: the unit, its price, the training queue and the progress of the unit in
    /// training. The button pays the price in gold and queues one unit.
    /// </summary>
    public class PanelBuildUnit : PanelBase
    {
        [SerializeField] private Image m_imageUnit;
        [SerializeField] private TextMeshProUGUI m_textName;
        [SerializeField] private TextMeshProUGUI m_textPrice;
        [SerializeField] private TextMeshProUGUI m_textQueue;
        [SerializeField] private Slider m_sliderProgress;
        [SerializeField] private Button m_buttonBuild;

        private Barracks m_barracks;

        public override void OnInit()
        {
            base.OnInit();
            m_buttonBuild.onClick.AddListener(OnBuild);
        }

        public void SetData(Barracks barracks)
        {
            m_barracks = barracks;
            m_imageUnit.sprite = barracks.m_unitSprite;
            m_textName.text = barracks.m_unitName;
            m_textPrice.text = $"{barracks.m_unitPrice}";
        }

        private void Update()
        {
            m_sliderProgress.value = m_barracks.m_trainProgress;
            m_textQueue.text = $"{m_barracks.m_buildQueue.Count}";
        }

        /// <summary>
        /// The barracks never charges, so the price is taken here, before the unit is queued.
        /// </summary>
        private void OnBuild()
        {
            if (!GameManager.Instance.MoneyManager.SubMoney(MoneyType.Gold, m_barracks.m_unitPrice))
            {
                return;
            }
            m_barracks.EnqueueSoldier();
        }
    }
}
