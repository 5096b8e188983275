/*
 * Describes one currency type for display: its localized name and description and its icon.
 */
using UnityEngine;
using I2.Loc;

namespace ELLEDEX
{
    /// <summary>
    /// 货币表
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetMoney", menuName = "ELLEDEX/Money/ConfAssetMoney")]
    public class ConfAssetMoney : ScriptableObject
    {
        public MoneyType m_type;

        [TermDropdown]
        public string m_termName;

        /// <summary>
        /// Translated on every read from the I2 term.
        /// </summary>
        public string Name => LocalizationManager.GetTranslation(m_termName);

        [TermDropdown]
        public string m_termDesc;

        public string Desc => LocalizationManager.GetTranslation(m_termDesc);

        public Sprite m_icon;
    }
}
