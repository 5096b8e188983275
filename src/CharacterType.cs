namespace ELLEDEX
{
    /// <summary>
    /// None is zero, so an unset field reads as no character type.
    /// </summary>
    public enum CharacterType
    {
        /// <summary>
        /// 无
        /// </summary>
        None=0,
        /// <summary>
        /// 玩家
        /// </summary>
        Player=1,
        /// <summary>
        /// 普通怪物
        /// </summary>
        Enemy=2,
        /// <summary>
        /// Boss
        /// </summary>
        Boss=3,
    }
}
