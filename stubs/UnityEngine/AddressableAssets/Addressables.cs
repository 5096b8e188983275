// Stand-in for Unity Addressables: assets by key from the data root (AssetData), scenes by name from the host's SceneTable.
using System;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        static string KeyOf(object key) => key is AssetReference r ? r.m_AssetGUID : key?.ToString();

        static object Load(object key, Type type)
        {
            var asset = AssetData.Load(KeyOf(key), type);
            if (asset == null && !AssetData.Exists(KeyOf(key)))
                Debug.LogError($"InvalidKeyException: No Location found for Key={KeyOf(key)}, Type={type.Name}");
            return asset;
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) =>
            new AsyncOperationHandle<TObject>(new AsyncOp(() => Load(key, typeof(TObject))));

        /// <summary>The instance runs its lifecycle when the load completes; releasing the handle destroys it.</summary>
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null)
        {
            var op = new AsyncOp(() => Load(key, typeof(GameObject)) is GameObject prefab ? Object.Instantiate(prefab, parent) : null);
            op.m_isInstance = true;
            return new AsyncOperationHandle<GameObject>(op);
        }

        /// <summary>There is nothing to download: done at once.</summary>
        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false)
        {
            var op = new AsyncOp(() =>
            {
                if (SceneTable.Contains(KeyOf(key)) || AssetData.Exists(KeyOf(key))) return true;
                Debug.LogError($"InvalidKeyException: No Location found for Key={KeyOf(key)}");
                return null;
            });
            op.Complete();
            return new AsyncOperationHandle(op);
        }

        /// <summary>Loads the scene on the next frame (see SceneManager); activateOnLoad is always honoured as true.</summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true) =>
            new AsyncOperationHandle<SceneInstance>(new AsyncOp(() =>
            {
                if (SceneManager.Load(KeyOf(key), loadMode) is Scene scene) return new SceneInstance { Scene = scene };
                Debug.LogError($"InvalidKeyException: No Location found for Key={KeyOf(key)}, Type=SceneInstance");
                return null;
            }));

        public static void Release(AsyncOperationHandle handle)
        {
            if (handle.m_op != null && handle.m_op.m_isInstance && handle.m_op.m_result is GameObject go) Object.Destroy(go);
        }
    }

    /// <summary>A serialized asset key; the data gives it as "key" or {"m_AssetGUID": "key"}.</summary>
    [Serializable]
    public class AssetReference
    {
        [SerializeField] internal string m_AssetGUID = "";

        public AssetReference() { }
        public AssetReference(string guid) { m_AssetGUID = guid; }

        public AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null) => Addressables.InstantiateAsync(this, parent);
    }
}
