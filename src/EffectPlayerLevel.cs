/*
 * Effect that multiplies a configured per-level bonus by the player character's level, or gives 0
 * without a config.
 */
namespace ELLEDEX
{
	public class EffectPlayerLevel : GameEffect
	{
		private ConfAssetGameEffect _config;
		public EffectPlayerLevel(ConfAssetGameEffect config)
		{
			_config = config;
			m_type = GameEffectType.PlayerLevel;
		}
		
		public override long GetAttribute(CharacterAttributeName name)
		{
			// 无配置返回
			if(_config == false)
				return 0;
			// For example, a bonus of 4 at player level 5 gives 20.
			return _config.m_attributes.GetAttributeValue(name) * PersistentSingleton<PlayerController>.Instance.Player.Level;
		}
	}
}
