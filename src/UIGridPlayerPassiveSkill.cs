/*
 * Shows one owned passive skill with its icon and current level, and shows the skill's icon and
 * description in the shared tooltip while pointed at.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class UIGridPlayerPassiveSkill : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _level;
        private PassiveSkill _data;

        /// <summary>
        /// The level shown is the one at the last SetData call; a later change shows only after the
        /// panel rebuilds.
        /// </summary>
        public void SetData(PassiveSkill data)
        {
            _data = data;
            _icon.sprite = data.m_conf.m_icon;
            _level.text = data.m_level.ToString();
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
                _data.m_conf.m_icon, 
                _data.m_conf.Desc);
        }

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
