// Stand-in for the scenes in Unity's build: the host's table of each scene's prefabs, their positions and the scene's overrides of their active flags.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneTable
    {
        static readonly Dictionary<string, (string prefabKey, Vector3 position, (string path, bool on)[] active)[]> s_scenes =
            new Dictionary<string, (string, Vector3, (string, bool)[])[]>();

        /// <summary>Sets a scene's objects: each is a copy of the prefab at that key, named as the prefab, at that world position,
        /// with the scene's overrides of its children's active flags (path under the prefab's root).</summary>
        public static void Register(string scene, params (string prefabKey, Vector3 position, (string path, bool on)[] active)[] objects) => s_scenes[scene] = objects;

        /// <summary>Reads {"Scene": [{"prefab": "key", "position": [x, y, z], "active": {"Child/Path": false}}, …], …}; position and active are optional.</summary>
        public static void LoadFile(string jsonPath)
        {
            foreach (var scene in JObject.Parse(File.ReadAllText(jsonPath)).Properties())
                Register(scene.Name, scene.Value.Select(e =>
                {
                    var p = e["position"]?.Select(v => (float)v).ToArray() ?? new float[0];
                    var active = (e["active"] as JObject)?.Properties().Select(a => (a.Name, (bool)a.Value)).ToArray() ?? new (string, bool)[0];
                    return ((string)e["prefab"], new Vector3(p.ElementAtOrDefault(0), p.ElementAtOrDefault(1), p.ElementAtOrDefault(2)), active);
                }).ToArray());
        }

        internal static bool Contains(string scene) => scene != null && s_scenes.ContainsKey(scene);
        internal static bool TryGet(string scene, out (string prefabKey, Vector3 position, (string path, bool on)[] active)[] objects)
        {
            objects = null;
            return scene != null && s_scenes.TryGetValue(scene, out objects);
        }
    }
}
