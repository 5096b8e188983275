/*
 * Effect that reads values from a supplied attribute manager. It keeps the reference, so later
 * changes to that manager show in its results.
 */
namespace ELLEDEX
{
	public class EffectGM : GameEffect
	{
		private CharacterAttributeManager _attributes;
		public EffectGM(CharacterAttributeManager attributes)
		{
			_attributes = attributes;
			m_type = GameEffectType.GM;
		}

		public override long GetAttribute(CharacterAttributeName name)
		{
			return _attributes.GetAttributeValue(name);
		}
	}
}
