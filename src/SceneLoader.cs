/*
 * Runs scene changes through Addressables as one coroutine: optional fade and loading panel,
 * dependency download, single-mode scene load, then UI cleanup and the OnSceneLoaded event.
 * Progress goes out on GameEvent.OnSceneLoading, with real download progress mapped to 0–0.7 and
 * an estimated climb after that. A flag refuses a second load while one is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace ELLEDEX
{
    /// <summary>
    /// 场景加载器
    /// </summary>
    [AddComponentMenu("ELLEDEX/Scripts/SceneLoader")]
    public class SceneLoader : MonoBehaviour
    {
        /// <summary>
        /// Set for the whole transition; a load started meanwhile logs an error and does nothing.
        /// </summary>
        private bool m_transitioning;

        public void LoadScene(object sceneKey, bool showLoadingScreen, bool fade)
        {
            this.StartCoroutine(this.LoadAddressableSceneCoroutine(sceneKey, showLoadingScreen, fade));
        }

        public IEnumerator LoadAddressableSceneCoroutine(object sceneKey, bool showLoadingScreen, bool fade)
        {
            if (this.m_transitioning)
            {
                Debug.LogError($"另外一个场景正在加载中，不能同时加载{sceneKey}");
                yield break;
            }

            this.m_transitioning = true;

            // On non-mobile platforms an open tooltip is hidden before the screen changes.
            if (Application.isMobilePlatform == false &&
                global::bl_ToolTip.Instance != null &&
                global::bl_ToolTip.Instance.IsShow)
            {
                global::bl_ToolTip.Instance.ShowToolTip(false, 0f);
            }

            if (fade)
            {
                yield return PersistentSingleton<GameManager>.Instance.UIManager.FadeIn();
            }

            if (showLoadingScreen)
            {
                // The fade panel is hidden so the loading panel is what shows.
                PersistentSingleton<GameManager>.Instance.UIManager.HideFadePanel();
                PersistentSingleton<GameManager>.Instance.UIManager.ShowLoadScenePanel();
            }

            // A ConfigActionChangeScene first passes its target position to the player, then is
            // replaced by its scene name as the Addressables key.
            if (sceneKey is ConfigActionChangeScene)
            {
                var arg = sceneKey as ConfigActionChangeScene;
                if (PersistentSingleton<PlayerController>.Instance != null)
                {
                    PersistentSingleton<PlayerController>.Instance.SetScenePos(arg);
                }
                sceneKey = arg.m_sceneName;
            }

            // 1. 只下载资源，不激活场景
            var downloadHandle = Addressables.DownloadDependenciesAsync(sceneKey, false);
            while (!downloadHandle.IsDone)
            {
                // 资源下载阶段进度 0~0.7
                GameEvent.OnSceneLoading?.Invoke(downloadHandle.PercentComplete * 0.7f);
                yield return null;
            }
            Addressables.Release(downloadHandle);

            // 2. 真正加载（激活）场景
            var sceneHandle = Addressables.LoadSceneAsync(sceneKey, LoadSceneMode.Single, activateOnLoad: true);

            // 假进度条 0.7 ~ 1.0
            float fakeProgress = 0.7f;
            while (!sceneHandle.IsDone)
            {
                // Climbs 0.2 per second from 0.7 and stops at 0.95, reached after 1.25 s, so 1 is
                // sent only once loading is done.
                fakeProgress = Mathf.Min(fakeProgress + Time.deltaTime * 0.2f, 0.95f);
                GameEvent.OnSceneLoading?.Invoke(fakeProgress);
                yield return null;
            }

            GameEvent.OnSceneLoading?.Invoke(1f);
            // Open UI panels are closed before OnSceneLoaded fires.
            PersistentSingleton<GameManager>.Instance.UIManager.CloseAllUIPanel();
            GameEvent.OnSceneLoaded?.Invoke();

            if (showLoadingScreen)
            {
                PersistentSingleton<GameManager>.Instance.UIManager.HideLoadScenePanel();
            }

            if (fade)
            {
                yield return PersistentSingleton<GameManager>.Instance.UIManager.FadeOut();
            }

            // Cleared only after the fade-out, so a new load can start once the screen is visible
            // again.
            this.m_transitioning = false;
        }
    }
}
