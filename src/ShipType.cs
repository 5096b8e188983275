namespace ELLEDEX
{
    /// <summary>
    /// 飞船类型
    /// </summary>
    public enum ShipType
    {
        ///士兵
        Soldier=0,
        ///装甲
        Armor=1,
    }
}
