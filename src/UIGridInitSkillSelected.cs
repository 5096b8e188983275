/*
 * A read-only slot in PanelRoleSelected that shows the icon of one confirmed building, ship or
 * active skill. The SetData overload used decides which item and type are stored. Hovering shows
 * that item's description as plain text on the panel, and moving the pointer away hides it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class UIGridInitSkillSelected : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] Image _icon;

        ConfAssetBuildingData _building;
        ConfAssetItemShip _ship;
        ConfAssetActiveSkill _activeSkill;
        /// <summary>
        /// Reuses the selection slot's SkillType, so an unset value (0) matches no hover case.
        /// </summary>
        UIGridInitSkillSelect.SkillType _skillType;
        PanelRoleSelected _panel;

        public void SetData(PanelRoleSelected panel, ConfAssetBuildingData data)
        {
            _building = data;
            _skillType = UIGridInitSkillSelect.SkillType.Building;
            _icon.sprite = data.m_icon;
            _panel = panel;
        }

        public void SetData(PanelRoleSelected panel, ConfAssetItemShip data)
        {
            _ship = data;
            _skillType = UIGridInitSkillSelect.SkillType.Ship;
            _icon.sprite = data.m_icon;
            _panel = panel;
        }

        public void SetData(PanelRoleSelected panel, ConfAssetActiveSkill data)
        {
            _activeSkill = data;
            _skillType = UIGridInitSkillSelect.SkillType.ActiveSkill;
            _icon.sprite = data.m_icon;
            _panel = panel;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Unlike the selection slot, buildings and ships show only their description text
            // here, with no cost row.
            switch (_skillType)
            {
                case UIGridInitSkillSelect.SkillType.ActiveSkill:
                    _panel.ShowTip(_activeSkill.Desc);
                    break;
                case UIGridInitSkillSelect.SkillType.Building:
                    _panel.ShowTip(_building.Desc);
                    break;
                case UIGridInitSkillSelect.SkillType.Ship:
                    _panel.ShowTip(_ship.Desc);
                    break;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _panel.HideTip();
        }
    }
}
