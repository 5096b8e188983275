using System;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// A sound effect: one of its clips, picked at random each time it plays, at its volume.
    /// </summary>
    [Serializable]
    public class AudioData
    {
        public AudioClip[] m_clips;
        public float m_volume = 1f;
    }

    /// <summary>
    /// Plays the game's sound effects (one-shot) and its background music (one clip at a time).
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        [SerializeField] private AudioSource m_sfxPlayer;
        [SerializeField] private AudioSource m_bgmPlayer;

        private void Awake()
        {
            if (m_sfxPlayer == null) m_sfxPlayer = gameObject.AddComponent<AudioSource>();
            if (m_bgmPlayer == null) m_bgmPlayer = gameObject.AddComponent<AudioSource>();
        }

        public void PlaySFX(AudioClip clip, float volume = 1f)
        {
            if (clip == null) return;
            m_sfxPlayer.PlayOneShot(clip, volume);
        }

        /// <summary>
        /// Unassigned data or data without clips plays nothing.
        /// </summary>
        public void PlayRandomSFX(AudioData data)
        {
            if (data == null || data.m_clips == null || data.m_clips.Length == 0) return;
            PlaySFX(data.m_clips[UnityEngine.Random.Range(0, data.m_clips.Length)], data.m_volume);
        }

        public void PlayRandomSFX(AudioData[] data)
        {
            if (data == null || data.Length == 0) return;
            PlayRandomSFX(data[UnityEngine.Random.Range(0, data.Length)]);
        }

        public void PlayBGM(AudioClip clip, bool loop)
        {
            m_bgmPlayer.clip = clip;
            m_bgmPlayer.loop = loop;
            m_bgmPlayer.Play();
        }

        public void StopBGM()
        {
            m_bgmPlayer.Stop();
        }
    }
}
