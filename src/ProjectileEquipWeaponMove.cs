/*
 * Weapon projectile type that adds nothing to ProjectileWeapon's behaviour.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class ProjectileEquipWeaponMove : ProjectileWeapon
    {
    }
}
