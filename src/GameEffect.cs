/*
 * A base effect that adds attribute values to a character. CastTo checks CanCast, records the
 * owner and registers itself with the character. UpdateTarget adds this effect's value for every
 * attribute name to a target.
 */
using System;

namespace ELLEDEX
{
    public class GameEffect
    {
        protected GameEffectType m_type;
        protected Character m_owner;

        public GameEffectType Type
        {
            get { return m_type; }
        }

        public virtual long GetAttribute(CharacterAttributeName name)
        {
            return 0;
        }

        public virtual bool CanCast(Character character)
        {
            return true;
        }

        public bool CastTo(Character character)
        {
            if (!CanCast(character))
            {
                return false;
            }

            m_owner = character;
            character.AddEffect(this);
            return true;
        }

        public void UpdateTarget(Character target)
        {
            var names = (CharacterAttributeName[])Enum.GetValues(typeof(CharacterAttributeName));
            foreach (var name in names)
            {
                // Every enum name is added, zeros included, so a subclass only needs to override
                // GetAttribute.
                target.AddAttribute(name, GetAttribute(name));
            }
        }
    }
}
