/*
 * Effect that multiplies a configured per-unit bonus by the game manager's unit count. For
 * example, 2 per unit with 10 units gives 20. It gives 0 without a config.
 */
namespace ELLEDEX
{
	public class EffectPopulation : GameEffect
	{
		private ConfAssetGameEffect _config;
		public EffectPopulation(ConfAssetGameEffect config)
		{
			_config = config;
			m_type = GameEffectType.Population;
		}
		
		public override long GetAttribute(CharacterAttributeName name)
		{
			// 无配置返回
			if(_config == false)
				return 0;
			return _config.m_attributes.GetAttributeValue(name) * PersistentSingleton<GameManager>.Instance.UnitCount;
		}
	}
}
