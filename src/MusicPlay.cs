/*
 * Starts background music when its object is enabled and stops it on disable, playing either one
 * configured clip or an endless random rotation through _musicList. The random mode runs as a
 * coroutine that plays a clip, waits for its length plus _waitSeconds, then picks another clip,
 * different from the previous one whenever the list has two or more.
 */
using System.Collections;
using UnityEngine;

namespace ELLEDEX
{
    public class MusicPlay : MonoBehaviour
    {
        [SerializeField] private AudioClip _music;
        [SerializeField] private AudioClip[] _musicList;
        [SerializeField] private bool _isRandom;
        [SerializeField] private float _waitSeconds = 30f; // 每首歌之间的等待秒数
        
        private Coroutine _musicCoroutine;
        private AudioManager _audioManager;
        /// <summary>
        /// -1 matches no index, so the first random pick is unrestricted.
        /// </summary>
        private int _lastIndex = -1; // 记录上一首的索引

        private void OnEnable()
        {
            // 检查GameManager和AudioManager是否初始化
            if (PersistentSingleton<GameManager>.Instance == null || PersistentSingleton<GameManager>.Instance.AudioManager == null)
            {
                Debug.LogError("AudioManager 未初始化！音乐无法播放");
                // Without an AudioManager, _audioManager stays unset and nothing plays; OnDisable
                // then skips StopBGM.
                return;
            }
            
            _audioManager = PersistentSingleton<GameManager>.Instance.AudioManager;

            if (_isRandom)
            {
                // 启动协程：播放 → 等待 → 播下一首
                StartRandomPlayCoroutine();
            }
            else
            {
                // 单文件播放
                PlaySingleMusic();
            }
        }

        /// <summary>
        /// 播放单文件音乐
        /// </summary>
        private void PlaySingleMusic()
        {
            if (_music != null)
            {
                // The single clip is passed with true, the random clips with false.
                _audioManager.PlayBGM(_music, true);
            }
        }

        /// <summary>
        /// 启动随机播放协程
        /// </summary>
        private void StartRandomPlayCoroutine()
        {
            if (_musicList == null || _musicList.Length == 0)
            {
                Debug.LogWarning("随机音乐列表为空，请配置音乐");
                return;
            }

            // 停止已有协程（避免重复启动）
            if (_musicCoroutine != null)
            {
                StopCoroutine(_musicCoroutine);
            }

            // 启动新协程
            _musicCoroutine = StartCoroutine(RandomMusicCoroutine());
        }

        /// <summary>
        /// 随机音乐协程：播放 → 等待 → 播下一首
        /// </summary>
        private IEnumerator RandomMusicCoroutine()
        {
            while (true)
            {
                // 1. 随机选一首歌
                AudioClip clip = GetRandomClip();
                // Only happens if the list has become empty; otherwise the loop runs until
                // OnDisable stops it.
                if (clip == null) yield break; // 无歌曲则终止协程

                // 2. 播放这首歌
                Debug.Log($"正在播放：{clip.name}音乐时长：{clip.length}");
                _audioManager.PlayBGM(clip, false);

                // 3. 等待 歌曲时长 + 间隔秒数
                yield return new WaitForSeconds(clip.length + _waitSeconds);
            }
        }

        /// <summary>
        /// 随机获取音乐（避免重复）
        /// </summary>
        private AudioClip GetRandomClip()
        {
            if (_musicList == null || _musicList.Length == 0) return null;

            // 生成不重复的随机索引
            int randomIndex;
            // Rerolls while it hits the last index: with 3 clips and last index 1, a roll of 1 is
            // drawn again. A single clip repeats because the length check ends the loop.
            do
            {
                randomIndex = Random.Range(0, _musicList.Length);
            } while (randomIndex == _lastIndex && _musicList.Length > 1);

            _lastIndex = randomIndex;
            return _musicList[randomIndex];
        }

        private void OnDisable()
        {
            // 关闭时停止协程和音乐
            if (_musicCoroutine != null)
            {
                StopCoroutine(_musicCoroutine);
                _musicCoroutine = null;
            }

            // Stops whatever clip is playing, from either mode.
            if (_audioManager != null)
            {
                _audioManager.StopBGM();
            }
        }
    }
}
