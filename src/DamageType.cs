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
        /// 表示 物理伤害
        /// </summary>
        Physical=1,
        /// <summary>
        /// 表示 爆炸伤害
        /// </summary>
        Explosive=2,
        /// <summary>
        /// 表示 元素伤害
        /// </summary>
        Elemental=3,
        /// <summary>
        /// 表示 能量伤害
        /// </summary>
        Energetic=4
    }
}
