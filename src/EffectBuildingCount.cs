/*
 * Effect that scales a configured per-building bonus by the unit factory manager's building count.
 * It gives 0 when the config or the manager is absent.
 */
namespace ELLEDEX
{
	public class EffectBuildingCount : GameEffect
	{
		private ConfAssetGameEffect _config;
		public EffectBuildingCount(ConfAssetGameEffect config)
		{
			_config = config;
			m_type = GameEffectType.BuildingCount;
		}
		
		public override long GetAttribute(CharacterAttributeName name)
		{
			// 无配置返回
			if(_config == false)
				return 0;
			var bonus = _config.m_attributes.GetAttributeValue(name);
			if(SingletonMonoBehaviour<UnitFactoryManager>.Instance == false)
			{
				return 0;
			}
			// For example, a bonus of 5 with 3 buildings contributes 15.
			return bonus * SingletonMonoBehaviour<UnitFactoryManager>.Instance.BuildingCount;
		}
	}
}
