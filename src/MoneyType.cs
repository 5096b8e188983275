using System;


namespace ELLEDEX
{
    /// <summary>
    /// Saved by number, so the explicit values must not change.
    /// </summary>
    [Serializable]
    public enum MoneyType
    {
        Gold = 0,
        Wheat = 1,
        Clay = 2,
        Energy = 3,
        Crystal = 4,
        Tech = 5
    }
}
