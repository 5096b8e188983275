/*
 * A weapon kind of equipment that also mounts its weapon config on the character when equipped,
 * using the bag index as the equip slot, and removes the weapon from that slot on unequip.
 */
using I2.Loc;

namespace ELLEDEX
{
    public class EquipWeaponItem : EquipItem
    {
        public ConfAssetEquipWeapon EquipWeaponConfig => m_config as ConfAssetEquipWeapon;
        /// <summary>
        /// Unlike the base class, this text starts from Desc rather than DescBase.
        /// </summary>
        public override string Desc => EquipConfig.Desc + "\n" + m_attributes.GetAttributesText() + "\n" + (m_randomAttributes.m_list.Count > 0 ? ScriptLocalization.额外属性 + "\n" + m_randomAttributes.GetAttributesText() : "");

        public EquipWeaponItem(ConfAssetItem config) : base(config)
        {
        }

        public override void OnEquip(int bagIndex, Character character)
        {
            base.OnEquip(bagIndex, character);
            character.AddEquipWeapon(EquipWeaponConfig, (EquipPos)bagIndex);
        }

        public override void OnUnequip(Character character)
        {
            base.OnUnequip(character);
            character.RemoveEquipWeapon((EquipPos)m_bagIndex);
        }
    }
}
