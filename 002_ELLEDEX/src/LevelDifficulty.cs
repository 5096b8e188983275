namespace ELLEDEX
{
    /// <summary>
    /// Starts at one, so a default of zero is not a valid difficulty.
    /// </summary>
    public enum LevelDifficulty
    {
        ///简单
        Easy=1,
        ///普通
        Normal=2,
        ///困难
        Hard=3
    }
}
