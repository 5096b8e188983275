namespace ELLEDEX
{
    /// <summary>
    /// 伤害类型
    /// </summary>
    public enum DamageType
    {
        /// <summary>
        /// 数值 为 0 ， 表示无
        /// </summary>
        None=0,
        /// <summary>
        /// 表示 物理类型 slash
        /// </summary>
        Physical=1,
        /// <summary>
        /// 表示 Explosive explosion 
        /// </summary>
        Explosive=2,
        /// <summary>
        /// 表示 Elemental 
        /// </summary>
        Elemental=3,
        /// <summary>
        /// 表示  - energetic
        /// </summary>
        Energetic=4
    }
}
