/*
 * Effect that reports the game manager's passive skill totals for each attribute, whoever its
 * owner is.
 */
namespace ELLEDEX
{
	public class EffectPassiveSkill : GameEffect
	{
		public EffectPassiveSkill()
		{
			m_type = GameEffectType.PassiveSkill;
		}

		public override long GetAttribute(CharacterAttributeName name)
		{
			return PersistentSingleton<GameManager>.Instance.m_passiveSkillManager.GetAttributeValue(name);
		}
	}
}
