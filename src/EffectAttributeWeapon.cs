/*
 * Effect that returns, for any attribute name, the player character's attribute-weapon value,
 * without using its own owner.
 */
namespace ELLEDEX
{
	public class EffectAttributeWeapon : GameEffect
	{
		public EffectAttributeWeapon()
		{
			m_type = GameEffectType.ConfigAttributeWeapon;
		}
		
		public override long GetAttribute(CharacterAttributeName name)
		{
			return PersistentSingleton<PlayerController>.Instance.Player.GetAttributeWeaponAttributeValue(name);
		}
	}
}
