namespace ELLEDEX
{
    /// <summary>
    /// One is zero, so a default weapon counts as one-handed.
    /// </summary>
    public enum HandType
    {
        /// <summary>
        /// 单手
        /// </summary>
        One = 0,
        /// <summary>
        /// 双手
        /// </summary>
        Two=1,
    }
}
