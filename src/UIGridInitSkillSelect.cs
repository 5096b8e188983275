/*
 * One selectable starting-item slot in PanelRoleInit, holding a building, active skill or ship
 * depending on which SetData overload was used. A click toggles the selection, but the panel's
 * CanSelect can refuse it, and every change updates the panel's counter. Hovering shows the
 * matching tip on the panel. On confirmation, AddInitSkill writes a selected slot's item into
 * GameManager's matching init list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class UIGridInitSkillSelect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Values start at 1, so an unset _skillType (0) matches no case and does nothing on hover
        /// or confirm.
        /// </summary>
        public enum SkillType
        {
            Building = 1,
            ActiveSkill = 2,
            Ship = 3,
        }

        ConfAssetBuildingData _building;
        ConfAssetItemShip _ship;
        ConfAssetActiveSkill _activeSkill;

        bool _selected;

        public bool IsSelected => _selected;

        SkillType _skillType;
        PanelRoleInit _panel;
        [SerializeField] Button _selectButton;
        [SerializeField] Image _icon;
        [SerializeField] Image _imageSelected;

        private void Awake()
        {
            _selectButton.onClick.AddListener(OnSelect);
        }

        /// <summary>
        /// Clears the selection whenever the slot is enabled, so the toggle inside SetData starts
        /// from unselected.
        /// </summary>
        private void OnEnable()
        {
            _selected = false;
        }

        public void SetData(PanelRoleInit panel, ConfAssetBuildingData data)
        {
            _panel = panel;
            _building = data;
            _skillType = SkillType.Building;
            _icon.sprite = data.m_icon;

            // An item already in GameManager's list is preselected, which restores the earlier
            // choice; this goes through OnSelect and is still subject to CanSelect.
            if (GameManager.Instance.m_initBuilding.Contains(data))
            {
                OnSelect();
            }
        }

        public void SetData(PanelRoleInit panel, ConfAssetItemShip data)
        {
            _selected = false;
            _panel = panel;
            _ship = data;
            _skillType = SkillType.Ship;
            _icon.sprite = data.m_icon;

            if (GameManager.Instance.m_initShip.Contains(data))
            {
                OnSelect();
            }
        }

        public void SetData(PanelRoleInit panel, ConfAssetActiveSkill data)
        {
            _panel = panel;
            _activeSkill = data;
            _skillType = SkillType.ActiveSkill;
            _icon.sprite = data.m_icon;

            if (GameManager.Instance.m_initActiveSkill.Contains(data))
            {
                OnSelect();
            }
        }

        void OnSelect()
        {
            // The flag is toggled before CanSelect is asked, so the panel's count already includes
            // this slot; a refused pick flips back to false.
            _selected = !_selected;
            if (_selected)
            {
                if (!_panel.CanSelect())
                {
                    _selected = false;

                }
            }

            _imageSelected.gameObject.SetActive(_selected);
            _panel.SelectSkill();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            switch (_skillType)
            {
                case SkillType.ActiveSkill:
                    // Active skills show only their description text, while buildings and ships
                    // also show a cost row.
                    _panel.ShowTip(_activeSkill.Desc);
                    break;
                case SkillType.Building:
                    _panel.ShowTip(_building);
                    break;
                case SkillType.Ship:
                    _panel.ShowTip(_ship);
                    break;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _panel.HideTip();
        }

        private void OnDestroy()
        {
            // Hides the tip when the slot is destroyed, as during PanelRoleInit.Refresh, so a tip
            // shown under the pointer does not stay open.
            _panel.HideTip();
        }

        public void AddInitSkill()
        {
            // An unselected slot adds nothing; PanelRoleInit clears the lists before calling this
            // on every slot.
            if (!_selected)
            {
                return;
            }

            switch (_skillType)
            {
                case SkillType.ActiveSkill:
                    GameManager.Instance.m_initActiveSkill.Add(_activeSkill);
                    break;
                case SkillType.Building:
                    GameManager.Instance.m_initBuilding.Add(_building);
                    break;
                case SkillType.Ship:
                    GameManager.Instance.m_initShip.Add(_ship);
                    break;
            }
        }
    }
}
