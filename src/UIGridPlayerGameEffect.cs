/*
 * Shows one chosen game effect as an icon with a label, and while pointed at shows its icon and
 * description in the shared tooltip.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class UIGridPlayerGameEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _level;
        private ConfAssetGameEffect _data;

        public void SetData(ConfAssetGameEffect data)
        {
            _data = data;
            _icon.sprite = data.m_icon;
            // The label shows the config's ToString text.
            _level.text = data.ToString();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_data == null)
            {
                return;
            }

            bl_ToolTip.Instance.ShowToolTip(
                true,
                0,
                _data.m_icon,
                _data.Desc);
        }

        /// <summary>
        /// Hides the tooltip only once data is set, matching the guard on enter.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (_data == null)
            {
                return;
            }

            bl_ToolTip.Instance.ShowToolTip(
                false,
                0,
                null,
                "");
        }
    }
}
