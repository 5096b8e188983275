/*
 * Kinds of game effect source, explicitly numbered from 0 through 12.
 */
namespace ELLEDEX
{
    public enum GameEffectType
    {
        /// <summary>
        /// None is 0, the value a default-initialized field of this type holds.
        /// </summary>
        None = 0,
        RoleLevel = 1,
        ConfigAttributes = 2,
        ConfigCharacter=3,
        ConfigAttributeWeapon =4, 
        PassiveSkill = 5,       // 被动技能
        Population = 6,         // 人口数量
        PlayerLevel = 7,        // 角色等级
        BuildingCount = 8,      // 建筑数量
        WeaponCount = 9,        //武器数量
        Equip = 10,             //装备
        GM=11,                  // gm 修改属性
        TechShip=12,            //科技飞船
    }
}
