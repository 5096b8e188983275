using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace ELLEDEX
{
    /// <summary>
    /// Loads assets by their Addressables key.
    /// </summary>
    public class AssetLoader : MonoBehaviour
    {
        /// <summary>
        /// Loads at once; a missing key gives null.
        /// </summary>
        public static GameObject LoadPrefab(string key)
        {
            var handle = Addressables.LoadAssetAsync<GameObject>(key);
            var prefab = handle.WaitForCompletion();
            return handle.Status == AsyncOperationStatus.Succeeded ? prefab : null;
        }
    }
}
