// Stand-in for Unity's AudioClip and AudioSource: no sound; a source keeps what it was asked to play and for how long.
// Data: an AudioClip asset is a placeholder named after its key, with its length in seconds ({"m_length": 2.5});
// an AudioSource has m_clip, m_loop, m_volume, m_pitch.

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] float m_length;
        public float length => m_length;
    }

    /// <summary>Plays in unscaled time, as Unity's audio does; disabling the source stops it.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_clip;
        [SerializeField] bool m_loop;
        [SerializeField] float m_volume = 1f;
        [SerializeField] float m_pitch = 1f;
        bool m_playing, m_paused;
        float m_start, m_pausedAt, m_oneShotEnd;

        public AudioClip clip { get => m_clip; set => m_clip = value; }
        public bool loop { get => m_loop; set => m_loop = value; }
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public float pitch { get => m_pitch; set => m_pitch = value; }

        /// <summary>Host-facing: the clip last given to Play or PlayOneShot.</summary>
        public AudioClip lastPlayedClip { get; private set; }

        float Now => m_paused ? m_pausedAt : Time.unscaledTime;
        float Elapsed => (Now - m_start) * Mathf.Abs(m_pitch);
        bool ClipPlaying => m_playing && m_clip != null && (m_loop || Elapsed + 1E-5f < m_clip.length);

        public bool isPlaying => !m_paused && (ClipPlaying || Time.unscaledTime + 1E-5f < m_oneShotEnd);
        /// <summary>The playing position in the clip, in seconds.</summary>
        public float time => !ClipPlaying ? 0f : m_loop && m_clip.length > 0f ? Mathf.Repeat(Elapsed, m_clip.length) : Elapsed;

        public void Play()
        {
            m_playing = true;
            m_paused = false;
            m_start = Time.unscaledTime;
            lastPlayedClip = m_clip;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            lastPlayedClip = clip;
            m_oneShotEnd = Mathf.Max(m_oneShotEnd, Time.unscaledTime + clip.length / Mathf.Max(Mathf.Abs(m_pitch), 1E-3f));
        }

        public void Stop()
        {
            m_playing = m_paused = false;
            m_oneShotEnd = 0f;
        }

        public void Pause()
        {
            if (m_paused) return;
            m_paused = true;
            m_pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!m_paused) return;
            m_paused = false;
            m_start += Time.unscaledTime - m_pausedAt;
            m_oneShotEnd += Time.unscaledTime - m_pausedAt;
        }

        void OnDisable() => Stop();

    }
}
