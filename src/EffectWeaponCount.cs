/*
 * Gives a WeaponCount effect whose value is a configured attribute amount times the player's
 * current weapon count, so the bonus grows with each weapon held.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class EffectWeaponCount : GameEffect
    {
        private ConfAssetGameEffect _config;

        public EffectWeaponCount(ConfAssetGameEffect config)
        {
            _config = config;
            m_type = GameEffectType.WeaponCount;
        }

        public override long GetAttribute(CharacterAttributeName name)
        {
            // A missing or destroyed config gives 0 for every attribute.
            if (!_config)
            {
                return 0;
            }

            // For example, 5 per weapon with 3 weapons gives 15.
            return _config.m_attributes.GetAttributeValue(name) * PersistentSingleton<PlayerController>.Instance.Player.WeaponCount;
        }
    }
}
