/*
 * Effect that looks up the owner's level in a level table and returns that row's value for the
 * requested attribute.
 */
namespace ELLEDEX
{
	public class EffectRoleLevel : GameEffect
	{
		private ConfAssetCharacterLevel m_conf;
		public EffectRoleLevel(ConfAssetCharacterLevel conf)
		{
			m_type = GameEffectType.RoleLevel;
			m_conf = conf;
		}

		public override long GetAttribute(CharacterAttributeName name)
		{
			// 1. 精准匹配当前等级
			var levelData = m_conf.m_levels.Find(x => x.m_level == m_owner.Level);

			// 2. 找不到 → 取【最大等级】
			if (levelData == null)
			{
				// Without an exact match, the last row of the list is used. For example, with rows
				// for levels 1 to 5 listed in order, owner level 8 uses the level 5 row. An empty
				// table or a missing attribute gives 0.
				levelData = m_conf.m_levels.Count > 0
					? m_conf.m_levels[^1]
					: null;
			}
			// 3. 无配置 → 返回 0
			if (levelData == null)
				return 0;
			// 4. 查找属性
			return levelData.m_attributes
				      .Find(x => x.m_name == name)?.m_value ?? 0;
		}
	}
}
