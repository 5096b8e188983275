namespace ELLEDEX
{
    /// <summary>
    /// Slot numbers match EquipType for 1 to 3 and 6 to 7, while EquipType has one Arm where this
    /// has two arms.
    /// </summary>
    public enum EquipPos
    {
        None = 0,
        ///头发
        Hair = 1,
        ///脸
        Face = 2,
        ///身体
        Body = 3,
        ///左臂
        LeftArm = 4,
        ///右臂
        RightArm = 5,
        ///腿
        Leg = 6,
        ///鞋子
        Shoe = 7
    }

}
