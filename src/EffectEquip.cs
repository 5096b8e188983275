/*
 * Effect that reports the owner's equipment total for each attribute.
 */
namespace ELLEDEX
{
	public class EffectEquip : GameEffect
	{
		public EffectEquip()
		{
			m_type = GameEffectType.Equip;
		}

		public override long GetAttribute(CharacterAttributeName name)
		{
			return m_owner.GetEquipAttributeValue(name);
		}
	}
}
