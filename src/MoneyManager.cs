/*
 * Keeps the player's currency balances as type/amount pairs and is where money is added, spent,
 * checked and saved. Lookups always use the first entry of a type, and adding to or setting a
 * missing type creates its entry. Additions and subtractions broadcast GameEvent.OnMoneyChanged
 * with the change, while SetMoney can report to the UI-only event instead. Clear keeps Tech
 * balances, the only ones GetMoneySaveData writes out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Serializable pair of a currency type and an amount, used both for balances and for requested
    /// changes.
    /// </summary>
    [System.Serializable]
    public class Money
    {
        public MoneyType m_type;
        public long m_value;

        public Money() { }
        public Money(MoneyType type, long value)
        {
            m_type = type;
            m_value = value;
        }
    }
    public class MoneyManager : MonoBehaviour
    {
        /// <summary>
        /// Filled in the inspector and grown by SetMoney and AddMoney.
        /// </summary>
        [SerializeField] private List<Money> m_moneys;

        /// <summary>
        /// 获得货币数量
        /// </summary>
        /// <param name="type"></param>
        public long GetMoney(MoneyType type)
        {
            // A currency never added reads as 0.
            Money money = m_moneys.Find(x => x.m_type == type);
            if (money != null)
            {
                return money.m_value;
            }
            return 0;
        }

        /// <summary>
        /// 清空货币
        /// </summary>
        public void Clear()
        {
            foreach (var item in m_moneys)
            {
                // Tech balances are kept; every other currency is zeroed.
                if (item.m_type != MoneyType.Tech)
                {
                    item.m_value = 0;
                    GameEvent.OnMoneyChangedUI.Invoke(item, -item.m_value);
                }
            }
        }

        /// <summary>
        /// 清空货币
        /// </summary>
        public void ClearAll()
        {
            foreach (var item in m_moneys)
            {
                item.m_value = 0;
                GameEvent.OnMoneyChangedUI.Invoke(item, -item.m_value);
            }
            // The entries are removed too, so later lookups find nothing until AddMoney or
            // SetMoney recreates them.
            m_moneys.Clear();
        }

        public void AddMoney(Money money)
        {
            AddMoney(money.m_type, money.m_value);
        }

        public void AddMoney(List<Money> moneyList)
        {
            foreach (var opt in moneyList)
            {
                AddMoney(opt);
            }
        }
        /// <summary>
        /// Overwrites the balance and reports the new absolute value, not a difference; with
        /// triggerEvent false only OnMoneyChangedUI fires, so OnMoneyChanged listeners such as
        /// LevelManager's gold tally don't see it.
        /// </summary>
        public void SetMoney(MoneyType type, long value, bool triggerEvent = true)
        {
            Money money = m_moneys.Find(x => x.m_type == type);
            if (money != null)
            {
                money.m_value = value;
                if (triggerEvent)
                {
                    GameEvent.OnMoneyChanged.Invoke(money, value);
                }
                else
                {
                    GameEvent.OnMoneyChangedUI.Invoke(money, value);
                }
            }
            else
            {
                // A missing type gets a new entry holding value.
                Money newMoney = new Money(type, value);
                m_moneys.Add(newMoney);
                if (triggerEvent)
                {
                    GameEvent.OnMoneyChanged.Invoke(newMoney, value);
                }
                else
                {
                    GameEvent.OnMoneyChangedUI.Invoke(newMoney, value);
                }
            }
        }

        /// <summary>
        /// 增加货币数量
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public void AddMoney(MoneyType type, long value)
        {
            Money money = m_moneys.Find(x => x.m_type == type);
            if (money != null)
            {
                // value is added as it is, so a negative amount lowers the balance with no floor;
                // the event carries the delta.
                money.m_value = money.m_value + value;
                GameEvent.OnMoneyChanged.Invoke(money, value);
            }
            else
            {
                Money newMoney = new Money(type, value);
                m_moneys.Add(newMoney);
                GameEvent.OnMoneyChanged.Invoke(newMoney, value);
            }
        }

        /// <summary>
        /// 减少货币
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SubMoney(MoneyType type, long value, bool force = false)
        {
            return SubMoney(new Money(type, value), force);
        }

        /// <summary>
        /// 判断Money是否够用
        /// </summary>
        /// <param name="moneyList"></param>
        /// <returns></returns>
        public bool IsEnoughMoney(List<Money> moneyList)
        {
            // Stops at the first currency that falls short; an empty list counts as enough.
            foreach (var opt in moneyList)
            {
                if (!IsEnoughMoney(opt))
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsEnoughMoney(Money money)
        {
            return IsEnoughMoney(money.m_type, money.m_value);
        }

        public bool IsEnoughMoney(MoneyType type, long value)
        {
            Money money = m_moneys.Find(x => x.m_type == type);
            // A currency with no entry fails even when value is 0.
            if (money == null)
            {
                Debug.Log("没有货币 " + type.ToString());
                return false;
            }

            if (money.m_value < value)
            {
                Debug.Log("货币不足 " + type.ToString() + " " + value.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 减少货币
        /// </summary>
        /// <param name="moneyList"></param>
        /// <returns></returns>
        public bool SubMoney(List<Money> moneyList)
        {
            // Each entry is subtracted on its own through SubMoney(Money) without force.
            foreach (var opt in moneyList)
            {
                SubMoney(opt);
            }
            return true;
        }

        /// <summary>
        /// 减少货币
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public bool SubMoney(Money money, bool force = false)
        {
            // A zero request succeeds before any lookup, even for a currency with no entry.
            if (money.m_value == 0)
            {
                return true;
            }
            Money cmoney = m_moneys.Find(x => x.m_type == money.m_type);
            if (cmoney == null)
            {
                // A missing currency fails even with force.
                Debug.Log("没有货币 " + money.m_type.ToString());
                return false;
            }

            // force lets the balance be overdrawn, then clamped: a balance of 30 minus 50 with
            // force ends at 0, while the event still reports -50.
            if (cmoney.m_value < money.m_value && force == false)
            {
                Debug.Log("货币不足 " + money.m_type.ToString() + " " + money.m_value.ToString());
                return false;
            }
            cmoney.m_value -= money.m_value;
            if (cmoney.m_value < 0)
            {
                cmoney.m_value = 0;
            }
            GameEvent.OnMoneyChanged.Invoke(cmoney, -money.m_value);
            return true;
        }

        public List<SaveMoney> GetMoneySaveData()
        {
            List<SaveMoney> moneyData = new List<SaveMoney>();
            for (int i = 0; i < m_moneys.Count; i++)
            {
                //只保存科研货币这种需要继承的
                if (m_moneys[i].m_type == MoneyType.Tech)
                {
                    moneyData.Add(new SaveMoney()
                    {
                        type = m_moneys[i].m_type,
                        amount = m_moneys[i].m_value
                    });
                }
            }
            return moneyData;
        }
    }
}
