/*
 * Configures a coin drop that yields a random amount of one currency.
 */
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 货币配置表
    /// 
    /// 1个随机
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetItemCoin_", menuName = "ELLEDEX/Coin/ConfAssetItemCoin", order = 1)]
    public class ConfAssetItemCoin : ConfAssetItem
    {
        public MoneyType m_moneyType;
        public long m_maxValue;
        public long m_minValue;

        public Money GetMoney()
        {
            // The int overload excludes the maximum, so min 10 and max 20 yield 10 through 19;
            // equal bounds always yield that value.
            int value = Random.Range((int)m_minValue, (int)m_maxValue);
            return new Money(m_moneyType, value);
        }
    }
}
