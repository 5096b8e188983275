/*
 * Effect that reports the base attribute values listed in a character config. It uses the first
 * entry with the requested name, and 0 when the name is absent.
 */
namespace ELLEDEX
{
	/// <summary>
	/// 英雄配置
	/// </summary>
	public class EffectConfigCharacter : GameEffect
	{
		private ConfAssetCharacter m_conf;

		public EffectConfigCharacter(ConfAssetCharacter conf)
		{
			m_conf = conf;
			m_type = GameEffectType.ConfigCharacter;
		}
		
		public override long GetAttribute(CharacterAttributeName name)
		{
			var attribute = m_conf.m_attributes.Find(x => x.m_name == name);
			if(attribute != null)
			{
				return attribute.m_value;
			}
			return 0;
		}
	}
}
