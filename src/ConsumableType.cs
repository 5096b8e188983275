namespace ELLEDEX
{
    /// <summary>
    /// Only the two consumable effects exist; Hp is zero and so the default.
    /// </summary>
    public enum ConsumableType
    {
        /// <summary>
        /// 生命
        /// </summary>
        Hp=0,
        /// <summary>
        /// 法力
        /// </summary>
        Mp=1
    }
}
