/*
 * Lets the player pick a character's starting buildings, active skills and ships, up to that
 * character's m_maxSelectCount. Open stores the config and activates the panel, and its OnEnable
 * builds one UIGridInitSkillSelect per option. Each grid calls back into CanSelect, SelectSkill
 * and the ShowTip/HideTip overloads. On Start the picks are written into GameManager's init lists,
 * the PanelRoleSelected view is shown and GameEvent.OnRoleSelected is raised. While the panel is
 * enabled the Escape key is locked in UIManager, and Escape here returns to _prePanel instead.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class PanelRoleInit : MonoBehaviour
    {
        [SerializeField] UIGridInitSkillSelect _itemPrefab;
        [SerializeField] RectTransform _itemParentBuilding;
        [SerializeField] RectTransform _itemParentActiveSkill;
        [SerializeField] RectTransform _itemParentShip;

        [SerializeField] TextMeshProUGUI _textCount;
        [SerializeField] Button _buttonStart;

        [SerializeField] GameObject _tip;
        [SerializeField] TextMeshProUGUI _textTip;

        [SerializeField] UINameValue _rowCost;
        [SerializeField] UINameValue _rowPop;


        [SerializeField] TextMeshProUGUI _textName;
        [SerializeField] TextMeshProUGUI _textDesc;
        [SerializeField] Image _head;
        [SerializeField] PanelRoleSelected _panelRoleSelected;
        [SerializeField] GameObject _panelConfirm;
        [SerializeField] Button _buttonConfirm;
        [SerializeField] Button _buttonCancel;
        [SerializeField] GameObject _emptyTip;

        /// <summary>
        /// The character being configured, set by Open; Refresh, OnStart and CanSelect all read it,
        /// so Open must run before the panel is enabled.
        /// </summary>
        ConfAssetCharacter _config;
        [SerializeField] PanelRoleSelect _prePanel;

        /// <summary>
        /// Grids built by the last Refresh; both the selection count and the confirmed picks are
        /// read from this list.
        /// </summary>
        List<UIGridInitSkillSelect> _list = new List<UIGridInitSkillSelect>();

        private void Awake()
        {
            _buttonStart.onClick.AddListener(OnStart);
            _buttonConfirm.onClick.AddListener(OnConfirm);
            _buttonCancel.onClick.AddListener(() => { _panelConfirm.gameObject.SetActive(false); });
        }

        /// <summary>
        /// Order matters: the init lists are cleared before each selected grid adds its item back,
        /// so only the current picks remain, and the summary panel is refreshed before it is shown.
        /// </summary>
        void OnConfirm()
        {
            if (PlayerController.Instance != null)
            {
                PlayerController.Instance.Player.SetCharacterConfig(_config);
            }
            GameManager.Instance.SetCharacterConfig(_config);
            GameManager.Instance.ClearInitSkill();
            foreach (var item in _list)
            {
                item.AddInitSkill();
            }
            _panelRoleSelected.Refresh();

            gameObject.SetActive(false);

            _panelRoleSelected.gameObject.SetActive(true);
            GameEvent.OnRoleSelected();
        }

        void OnStart()
        {
            Debug.Log($"select {GetSelectCount()}/{_config.m_maxSelectCount}");

            // Picking fewer than the allowed count asks for confirmation first, e.g. 1 of 3 opens
            // _panelConfirm, while 3 of 3 confirms at once.
            if (GetSelectCount() < _config.m_maxSelectCount)
            {
                _panelConfirm.gameObject.SetActive(true);
                return;
            }
            else
            {
                OnConfirm();
            }
        }

        void OnEnable()
        {
            GameManager.Instance.UIManager.LockEscapeKey();
            Refresh();
        }

        public void Open(ConfAssetCharacter conf)
        {
            // Must be set before SetActive, because activation triggers OnEnable and Refresh,
            // which read it; if the panel is already active, no refresh happens.
            _config = conf;

            GameManager.Instance.GetSelectedCharacter();

            _tip.gameObject.SetActive(false);

            gameObject.SetActive(true);
        }

        int GetSelectCount()
        {
            int count = 0;
            foreach (var item in _list)
            {
                if (item.IsSelected)
                {
                    count++;
                }
            }
            return count;
        }

        public bool CanSelect()
        {
            // Called after a grid has already marked itself selected, so the count includes it:
            // with a maximum of 3, the fourth pick gives 4 > 3 and is refused.
            return GetSelectCount() <= _config.m_maxSelectCount;
        }

        public void SelectSkill()
        {
            _textCount.text = $"{GetSelectCount()}/{_config.m_maxSelectCount}";
        }


        public void ShowTip(string text)
        {
            _rowCost.Close();
            _rowPop.Close();
            _tip.gameObject.SetActive(true);
            _textTip.text = text;
        }

        public void ShowTip(ConfAssetItemShip ship)
        {
            _rowCost.Close();
            _rowPop.Close();
            _tip.gameObject.SetActive(true);
            _textTip.text = ship.Desc;
            // Only the first price entry is shown; a ship without prices logs an error and leaves
            // the cost row closed.
            if (ship.m_price.Count > 0)
            {
                _rowCost.Open($"{ship.m_price[0].m_value}");
            }
            else
            {
                Debug.LogError($"ship {ship.m_id} has no price");
            }
        }

        public void ShowTip(ConfAssetBuildingData building)
        {
            _rowCost.Close();
            _rowPop.Close();
            _tip.gameObject.SetActive(true);
            _textTip.text = building.Desc;
            // Falls back to a cost of 0 when there is no building info or no cost entry, so the
            // cost row is opened in every case.
            int cost = 0;
            if (building.BuildingInfo != null && building.BuildingInfo.Cost.Length > 0)
            {
                cost = building.BuildingInfo.Cost[0].Quantity;
            }
            _rowCost.Open($"{cost}");
        }

        public void HideTip()
        {
            _tip.gameObject.SetActive(false);
        }

        private void Refresh()
        {
            // The empty hint appears when this character allows no picks.
            _emptyTip.gameObject.SetActive(_config.m_maxSelectCount == 0);

            _panelConfirm.gameObject.SetActive(false);
            // The list is cleared before counting, so the counter starts at 0/max and SelectSkill
            // raises it as grids preselect themselves.
            _list.Clear();
            _textCount.text = $"{GetSelectCount()}/{_config.m_maxSelectCount}";
            // Old grids under all three parents are destroyed; Unity removes them at the end of
            // the frame, and their OnDestroy hides the tip.
            foreach (Transform item in _itemParentBuilding)
            {
                Destroy(item.gameObject);
            }
            foreach (Transform item in _itemParentActiveSkill)
            {
                Destroy(item.gameObject);
            }
            foreach (Transform item in _itemParentShip)
            {
                Destroy(item.gameObject);
            }

            foreach (var item in _config.m_initBuilding)
            {
                // Each grid joins _list only after SetData, so a preselection made inside SetData
                // is checked against the grids built before it.
                UIGridInitSkillSelect grid = Instantiate(_itemPrefab, _itemParentBuilding);
                grid.SetData(this, item);
                _list.Add(grid);
            }

            foreach (var item in _config.m_initActiveSkill)
            {
                UIGridInitSkillSelect grid = Instantiate(_itemPrefab, _itemParentActiveSkill);
                grid.SetData(this, item);
                _list.Add(grid);
            }

            foreach (var item in _config.m_initShip)
            {
                UIGridInitSkillSelect grid = Instantiate(_itemPrefab, _itemParentShip);
                grid.SetData(this, item);
                _list.Add(grid);
            }

            _head.sprite = _config.m_icon;
            _textName.text = _config.Name;
            _textDesc.text = _config.Desc;
        }

        /// <summary>
        /// Releases the Escape lock taken in OnEnable.
        /// </summary>
        void OnDisable()
        {
            GameManager.Instance.UIManager.UnlockEscapeKey();
        }

        void Update()
        {

            // Escape leaves without confirming, so GameManager's init lists stay unchanged and
            // _prePanel is shown again.
            if ((Keyboard.current != null) && (Keyboard.current.escapeKey.wasPressedThisFrame))
            {
                gameObject.SetActive(false);
                _prePanel.gameObject.SetActive(true);
            }

        }
    }
}
