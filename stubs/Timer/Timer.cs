// Stand-in for the TurnTheGameOn Timer asset: counts game time (Time.time) while enabled, from its first enable.
using UnityEngine;

namespace TurnTheGameOn.Timer
{
    public class Timer : MonoBehaviour
    {
        float m_elapsed, m_since = -1f;

        void OnEnable() => m_since = Time.time;

        void OnDisable()
        {
            m_elapsed = ElapsedTime;
            m_since = -1f;
        }

        float ElapsedTime => m_elapsed + (m_since < 0f ? 0f : Time.time - m_since);

        /// <summary>Minutes and seconds, "mm:ss"; minutes go past 59.</summary>
        public string GetElapsedTimeString()
        {
            int s = (int)ElapsedTime;
            return $"{s / 60:00}:{s % 60:00}";
        }
    }
}
