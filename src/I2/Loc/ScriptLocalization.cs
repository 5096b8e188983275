using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
    /// <summary>
    /// Each property name matches its key string, but only the string literal decides which term is
    /// fetched. Renaming a property is harmless, while editing a literal must still match a term in
    /// the localization source. No result is cached, so every read looks the label up again in the
    /// current language. A label a caller stores keeps the old language after a switch and must be
    /// read again.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary> 主动技能升级提示 </summary>
        public static string 主动技能升级提示 { get { return LocalizationManager.GetTranslation ("主动技能升级提示"); } }
        /// <summary> 士兵升级提示 </summary>
        public static string 士兵升级提示 { get { return LocalizationManager.GetTranslation ("士兵升级提示"); } }
        /// <summary> 建筑升级提示 </summary>
        public static string 建筑升级提示 { get { return LocalizationManager.GetTranslation ("建筑升级提示"); } }
        /// <summary> 辅助装置 </summary>
        public static string 辅助装置 { get { return LocalizationManager.GetTranslation ("辅助装置"); } }
        /// <summary> 配件武器 </summary>
        public static string 配件武器 { get { return LocalizationManager.GetTranslation ("配件武器"); } }
        /// <summary> 设施 </summary>
        public static string 设施 { get { return LocalizationManager.GetTranslation ("设施"); } }
        /// <summary> 增援士兵 </summary>
        public static string 增援士兵 { get { return LocalizationManager.GetTranslation ("增援士兵"); } }
        /// <summary> 士兵升级 </summary>
        public static string 士兵升级 { get { return LocalizationManager.GetTranslation ("士兵升级"); } }
        /// <summary> 主动技能 </summary>
        public static string 主动技能 { get { return LocalizationManager.GetTranslation ("主动技能"); } }
        /// <summary> 被动技能 </summary>
        public static string 被动技能 { get { return LocalizationManager.GetTranslation ("被动技能"); } }
        /// <summary> 关联 </summary>
        public static string 关联 { get { return LocalizationManager.GetTranslation ("关联"); } }
        /// <summary> 连携强化 </summary>
        public static string 连携强化 { get { return LocalizationManager.GetTranslation ("连携强化"); } }
        /// <summary> 领主强化 </summary>
        public static string 领主强化 { get { return LocalizationManager.GetTranslation ("领主强化"); } }
        /// <summary> 士兵补给 </summary>
        public static string 士兵补给 { get { return LocalizationManager.GetTranslation ("士兵补给"); } }
        /// <summary> 占用人口 </summary>
        public static string 占用人口 { get { return LocalizationManager.GetTranslation ("占用人口"); } }
        /// <summary> 造价 </summary>
        public static string 造价 { get { return LocalizationManager.GetTranslation ("造价"); } }
        /// <summary> 士兵升级说明 </summary>
        public static string 士兵升级说明 { get { return LocalizationManager.GetTranslation ("士兵升级说明"); } }
        /// <summary> 额外属性 </summary>
        public static string 额外属性 { get { return LocalizationManager.GetTranslation ("额外属性"); } }
    }
}
