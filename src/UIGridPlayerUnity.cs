/*
 * One buy button in the unit panel: clicking it pays for a unit and puts it into inventory, where
 * the spawner draws from, and hovering shows the unit's description with its population and first
 * price entry.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class UIGridPlayerUnity : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image  _icon;
        [SerializeField] private Button _button;
        private ConfAssetItemShip _data;
        private UnityEngine.Events.UnityEvent _onMoneyNeed;
        private UnityEngine.Events.UnityEvent _onPopNeed;
        private void Awake()
        {
            _button.onClick.AddListener(OnBuilding);
        }

        /// <summary>
        /// Checks money before population, so when both fall short only the money event fires; a
        /// failed check charges nothing.
        /// </summary>
        private void OnBuilding()
        {
            if (!PersistentSingleton<GameManager>.Instance.MoneyManager.IsEnoughMoney(_data.m_price))
            {
                Debug.Log("Not Enough Money!");
                _onMoneyNeed?.Invoke();
                return;
            }

            // This only asks whether population is already full, not whether this unit's
            // population fits; the spawner waits for that later.
            if (PersistentSingleton<GameManager>.Instance.IsFullPopulation())
            {
                Debug.Log("Not Enough Population!");
                _onPopNeed?.Invoke();
                return;
            }

            PersistentSingleton<GameManager>.Instance.MoneyManager.SubMoney(_data.m_price);
            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(_data);
        }

        public void SetData(ConfAssetItemShip data, UnityEngine.Events.UnityEvent onMoneyNeed, UnityEngine.Events.UnityEvent onPopNeed)
        {
            // The two events are the panel's own, shared by every button, so a listener there
            // hears from any of them.
            _onMoneyNeed = onMoneyNeed;
            _onPopNeed = onPopNeed;

            _data              = data;
            _icon.sprite       = data.m_icon;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!_data)
            {
                return;
            }
            // The price line reads only the first price entry, so m_price must be non-empty.
            bl_ToolTip.Instance.ShowToolTip(
                true,
                0,
                _data.m_icon,
                _data.Desc
                + $"\n{ScriptLocalization.占用人口}:{_data.m_population}" +
                $"\n{ScriptLocalization.造价}:{_data.m_price[0].m_value}");
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!_data)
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
