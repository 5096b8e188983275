namespace ELLEDEX
{
    /// <summary>
    /// The difficulties start at one: a default of zero is None, not a valid difficulty.
    /// </summary>
    public enum LevelDifficulty
    {
        None=0,
        ///简单
        Easy=1,
        ///普通
        Normal=2,
        ///困难
        Hard=3
    }
}
