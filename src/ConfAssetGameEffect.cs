/*
 * Configures a game effect: its type, localized name, description and category, an icon, an
 * attribute set, a role ID that defaults to -1, and a lord level range.
 */
using UnityEngine;
using I2.Loc;

namespace ELLEDEX
{
    /// <summary>
    /// 游戏特效
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetGameEffect", menuName = "ELLEDEX/GameEffect/ConfAssetGameEffect", order = 1)]
    public class ConfAssetGameEffect : ScriptableObject
    {
        public GameEffectType m_type;
        [TermDropdown]
        public string m_termName;
        [TermDropdown]
        public string m_termDesc;
        [TermDropdown]
        public string m_termCategory;
        /// <summary>
        /// Category, Name and Desc are each translated from their I2 term on every read.
        /// </summary>
        public string Category => LocalizationManager.GetTranslation(m_termCategory);

        public string Name => LocalizationManager.GetTranslation(m_termName);

        public string Desc => LocalizationManager.GetTranslation(m_termDesc);

        public Sprite m_icon;

        public CharacterAttributeManager m_attributes;

        /// <summary>
        /// 领主ID
        /// </summary>
        public int m_roleId = -1;

        public int minLevel = 1;//领主最小等级
        public int maxLevel = 100;//领主最大等级
    }

}
