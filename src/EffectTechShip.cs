/*
 * Exposes a ship config's attribute values as a TechShip game effect, so a character that takes
 * the effect can add them as attributes.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class EffectTechShip : GameEffect
    {
        private ConfAssetItemShip _conf;

        public EffectTechShip(ConfAssetItemShip conf)
        {
            _conf = conf;
            m_type = GameEffectType.TechShip;
        }

        public override long GetAttribute(CharacterAttributeName name)
        {
            return _conf.GetAttributeValue(name);
        }
    }
}
