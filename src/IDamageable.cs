/*
 * An abstract MonoBehaviour base for anything that can be hit, healed, asked for attributes and
 * type, and checked for death, as the target search relies on.
 */
using UnityEngine;

namespace ELLEDEX
{
    public abstract class IDamageable : MonoBehaviour
    {
        public abstract void TakeDamage(long damage, Vector3 hitPoint, Vector2 hitDirection);

        public abstract void AddHp(long hp);

        public abstract long GetAttributeValue(CharacterAttributeName name);
        public abstract CharacterType GetCharacterType();

        public abstract bool IsDead();
    }
}
