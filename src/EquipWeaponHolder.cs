using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Prefab root of an equipped weapon: places it on the character and hands over the owner.
    /// </summary>
    public class EquipWeaponHolder : MonoBehaviour
    {
        [SerializeField]
        protected Vector3 m_positionOffset;
        [SerializeField]
        protected EquipWeapon m_weapon;
        public EquipWeapon Weapon => m_weapon;

        public void SetOwner(Character character)
        {
            transform.localPosition += m_positionOffset;
            m_weapon.SetOwner(character);
        }
    }
}
