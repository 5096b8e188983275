namespace ELLEDEX
{
    /// <summary>
    /// EquipWeapon and SceneWeapon have no EquipPos counterpart, so a plain numeric cast to
    /// EquipPos does not map them.
    /// </summary>
    public enum EquipType
    {
        None = 0,
        /// <summary>
        /// 头发
        /// </summary>
        Hair = 1,
        /// <summary>
        /// 脸
        /// </summary>
        Face = 2,
        /// <summary>
        /// 身体
        /// </summary>
        Body = 3,
        /// <summary>
        /// 手
        /// </summary>
        Arm = 4,
        /// <summary>
        /// 藏在背后的武器，但是不显示
        /// </summary>
        EquipWeapon = 5,
        /// <summary>
        /// 腿
        /// </summary>
        Leg = 6,
        /// <summary>
        /// 鞋子
        /// </summary>
        Shoe = 7,
        /// <summary>
        /// 场景武器
        /// </summary>
        SceneWeapon = 8
    }
}
