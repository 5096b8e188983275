/*
 * Names character attributes by explicit integer values, which are grouped with gaps between the
 * groups.
 */
namespace ELLEDEX
{
    public enum CharacterAttributeName
    {
        HpMax = 0,
        MaxMana = 1,
        MovementSpeed = 2,
        RollSpeed = 3,
        RollCoolDown = 4,
        ManaRegenRate = 5,
        PickupRange = 6,
        LifeSteal = 7,
        /// <summary>
        /// Numbering jumps from 7 to 32 here and from 33 to 59 below.
        /// </summary>
        ReloadInterval = 32,
        MagazineCapacity = 33,
        FireCoolDown = 59,
        AttackPower = 60,
        CritChance = 61,
        CritMultiplier = 62,
        ArmorPenetration = 63,
        Defense = 64,
        Resistance = 65,
    }
}
