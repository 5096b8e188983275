namespace ELLEDEX
{
    /// <summary>
    /// 武器类型
    /// </summary>
    public enum WeaponType
    {
        ///三连发
        Rifle=0,
        ///机枪
        MachineGun=1,
        ///手枪
        Pistol=2,
    }
}
