/*
 * Plays one clip picked at random from audioClips when it starts; an empty array plays nothing.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class RandomAudioPlayer : MonoBehaviour
    {
        public AudioClip[] audioClips;  // 随机播放的音频片段数组

        void Start()
        {
            PlayRandomSound();
        }

        // 随机播放音频片段
        public void PlayRandomSound()
        {
            if (audioClips.Length == 0) return;

            // The upper bound is exclusive, so the index stays within 0 .. Length-1.
            int randomIndex = Random.Range(0, audioClips.Length);
            AudioClip selectedClip = audioClips[randomIndex];
            GameManager.Instance.AudioManager.PlaySFX(selectedClip);

        }
    }
}
