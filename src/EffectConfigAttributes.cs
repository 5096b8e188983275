/*
 * Effect that reports values directly from a ConfAssetAttributes list. It returns the value of the
 * first entry whose name matches the requested attribute, and 0 when no entry matches.
 */
namespace ELLEDEX
{
	/// <summary>
	/// 配置属性
	/// </summary>
	public class EffectConfigAttributes : GameEffect
	{
		private ConfAssetAttributes _assetAttributes;
		
		public EffectConfigAttributes(ConfAssetAttributes confAssetAttributes)
		{
			_assetAttributes = confAssetAttributes;
			m_type = GameEffectType.ConfigAttributes;
		}

		public override long GetAttribute(CharacterAttributeName name)
		{
			var attribute = _assetAttributes.m_attributes.Find(x => x.m_name == name);
			if (attribute != null)
			{
				return _assetAttributes.m_attributes.Find(x => x.m_name == name).m_value;
			}
			return 0;
		}
	}
}
