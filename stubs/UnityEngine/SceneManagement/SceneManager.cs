// Stand-in for Unity's SceneManager: a scene is the list of prefabs the host's SceneTable gives for its name.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name => m_name ?? "";
    }

    public static class SceneManager
    {
        static Scene s_active;

        public static Scene GetActiveScene() => s_active;

        /// <summary>Raised once a scene loaded Single is the active one and its objects have woken: (the old active scene, the new one).</summary>
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Loads at once (the host's entry point too); an unknown scene logs Unity's error and changes nothing.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Load(sceneName, LoadSceneMode.Single) == null)
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        /// <summary>
        /// Single: destroys every root object not marked DontDestroyOnLoad. Then builds all of the scene's
        /// objects, makes it the active scene, and runs their Awake and OnEnable; Start runs before their first Update.
        /// </summary>
        internal static Scene? Load(string name, LoadSceneMode mode)
        {
            if (!SceneTable.TryGet(name, out var entries)) return null;
            if (mode == LoadSceneMode.Single)
                foreach (var root in Engine.Roots.ToArray())
                    if (!root.m_dontDestroyOnLoad) Engine.DestroyNow(root);
            var built = new List<GameObject>();
            foreach (var (key, position, overrides) in entries)
            {
                var prefab = AssetData.Load<GameObject>(key);
                if (prefab == null)
                {
                    Debug.LogError($"Scene '{name}': no prefab '{key}'.");
                    continue;
                }
                // Cloned inactive so that no lifecycle runs before the whole scene exists.
                bool active = prefab.m_activeSelf;
                prefab.m_activeSelf = false;
                GameObject go;
                try { go = Object.Instantiate(prefab); }
                finally { prefab.m_activeSelf = active; }
                go.m_activeSelf = active;
                go.name = prefab.name;
                go.transform.position = position;
                foreach (var (path, on) in overrides)
                {
                    var child = go.transform.Find(path);
                    if (child == null) Debug.LogError($"Scene '{name}': '{key}' has no '{path}'.");
                    else child.gameObject.m_activeSelf = on;
                }
                built.Add(go);
            }
            var scene = new Scene(name);
            var old = s_active;
            if (mode == LoadSceneMode.Single)
            {
                s_active = scene;
                Time.LevelLoaded();
            }
            foreach (var go in built)
                if (go) Engine.Register(go);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
            return scene;
        }

        internal static void Reset()
        {
            s_active = default;
            AsyncOp.Reset();
        }
    }
}
