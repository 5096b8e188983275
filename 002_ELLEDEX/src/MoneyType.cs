using System;


namespace ELLEDEX
{
    /// <summary>
    /// Serializable so currency fields save by number; reordering would change saved values.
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
