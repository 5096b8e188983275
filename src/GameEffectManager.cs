/*
 * Holds at most one effect per effect type and applies them all to a character through each
 * effect's UpdateTarget.
 */
using System.Collections.Generic;

namespace ELLEDEX
{
    public class GameEffectManager
    {
        private Dictionary<GameEffectType, GameEffect> m_datas = new Dictionary<GameEffectType, GameEffect>();

        public void AddEffect(GameEffect effect)
        {
            // Dictionary.Add throws if an effect of that type is already held, for example when a
            // second TechShip effect is cast.
            m_datas.Add(effect.Type, effect);
        }

        public bool HasEffect(GameEffectType type)
        {
            return m_datas.ContainsKey(type);
        }

        public T GetEffect<T>(GameEffectType type) where T : GameEffect
        {
            if (m_datas.TryGetValue(type, out GameEffect effect))
            {
                return effect as T;
            }

            // Returns null when the type is absent or the effect is of another class.
            return default;
        }

        public void UpdateTarget(Character target)
        {
            foreach (var data in m_datas.Values)
            {
                data.UpdateTarget(target);
            }
        }
    }
}
