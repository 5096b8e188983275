/*
 * Shows the chosen character and the starting items stored in GameManager, with a text tooltip for
 * each item. Refresh runs on every enable and is also called by PanelRoleInit after confirmation.
 * It rebuilds one read-only UIGridInitSkillSelected per stored building, active skill and ship, in
 * that order, under a single parent.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class PanelRoleSelected : MonoBehaviour
    {
        [SerializeField] GameObject _tip;
        [SerializeField] TextMeshProUGUI _textTip;

        [SerializeField] TextMeshProUGUI _textName;
        [SerializeField] TextMeshProUGUI _textDesc;
        [SerializeField] Image _head;
        ConfAssetCharacter _config;
        [SerializeField] UIGridInitSkillSelected _itemPrefab;
        [SerializeField] RectTransform _itemParent;
        List<UIGridInitSkillSelected> _list = new();
        void OnEnable()
        {
            Refresh();
        }

        public void ShowTip(string text)
        {
            _tip.gameObject.SetActive(true);
            _textTip.text = text;
        }

        public void HideTip()
        {
            _tip.gameObject.SetActive(false);
        }

        public void Refresh()
        {
            // Reads the character from GameManager rather than from the init panel, so the view
            // reflects what was confirmed.
            _config = GameManager.Instance.GetSelectedCharacter();
            _list.Clear();
            // Old grids are destroyed first so that repeated refreshes do not stack entries.
            foreach (Transform item in _itemParent)
            {
                Destroy(item.gameObject);
            }
            foreach (var item in GameManager.Instance.m_initBuilding)
            {
                UIGridInitSkillSelected grid = Instantiate(_itemPrefab, _itemParent);
                grid.SetData(this, item);
                _list.Add(grid);
            }

            foreach (var item in GameManager.Instance.m_initActiveSkill)
            {
                UIGridInitSkillSelected grid = Instantiate(_itemPrefab, _itemParent);
                grid.SetData(this, item);
                _list.Add(grid);
            }
            foreach (var item in GameManager.Instance.m_initShip)
            {
                UIGridInitSkillSelected grid = Instantiate(_itemPrefab, _itemParent);
                grid.SetData(this, item);
                _list.Add(grid);
            }

            _head.sprite = _config.m_icon;
            _textName.text = _config.Name;
            // The description field is optional; when it is not assigned, only the icon and name
            // are set.
            if (_textDesc != null)
            {
                _textDesc.text = _config.Desc;
            }
        }
    }
}
