namespace ELLEDEX
{
    /// <summary>
    /// Normal is zero, so an unset item type reads as a plain item; append new kinds with fresh
    /// numbers.
    /// </summary>
    public enum ItemType
    {
        ///普通道具
        Normal = 0,
        /// <summary>
        /// 装备
        /// </summary>
        Equip=1,
        /// <summary>
        /// 消耗品
        /// </summary>
        Consumable=2,   
        /// <summary>
        /// 母舰零件
        /// </summary>
        MotherShip=3,
        /// <summary>
        /// 飞船零件
        /// </summary>
        Ship=4,
        /// <summary>
        /// 建筑零件
        /// </summary>
        Building = 5,
        /// <summary>
        /// 金钱道具
        /// </summary>
        ItemCoin =6,
        /// <summary>
        /// 科技材料
        /// </summary>
        TechMaterial =7
    }
}
