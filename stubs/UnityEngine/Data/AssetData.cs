// Stand-in for Unity's asset database: assets are JSON files under a data root, loaded by key (a ScriptableObject or a prefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An asset's key is its path under <see cref="Root"/> without ".json"; a key with an extension
    /// ("PanelTech.prefab") is looked up as is, then without it. {"type": …} is an object asset
    /// (a ScriptableObject, or an engine object such as a Sprite); anything else is a prefab tree.
    /// A loaded prefab is an asset: it is in no scene and runs no lifecycle; Instantiate copies it.
    /// </summary>
    public static class AssetData
    {
        public static string Root { get; set; }
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        static bool s_probed;

        public static bool Exists(string key) => FileOf(key) != null;
        public static Object Load(string key) => Load(key, typeof(Object));
        public static T Load<T>(string key) where T : Object => (T)Load(key, typeof(T));
        public static void ClearCache() => s_cache.Clear();

        static string FileOf(string key)
        {
            if (Root == null) throw new InvalidOperationException("AssetData.Root is not set.");
            if (string.IsNullOrEmpty(key)) return null;
            key = key.Replace('\\', '/');
            var file = Path.Combine(Root, key + ".json");
            if (File.Exists(file)) return Path.GetFullPath(file);
            file = Path.Combine(Root, Path.ChangeExtension(key, null) + ".json");
            return File.Exists(file) ? Path.GetFullPath(file) : null;
        }

        /// <summary>The asset as the given type (a prefab gives its root's component); art or sound without a file is a blank placeholder.</summary>
        internal static Object Load(string key, Type type)
        {
            var file = FileOf(key);
            if (file == null)
            {
                if (!IsArt(type)) return null;
                var id = key + "|" + type.FullName;
                if (!s_cache.TryGetValue(id, out var blank))
                {
                    blank = Placeholder(type);
                    blank.name = key;
                    s_cache[id] = blank;
                }
                return blank;
            }
            if (!s_cache.TryGetValue(file, out var asset)) asset = Read(file, key);
            return Fit(asset, type, null, key);
        }

        static bool IsArt(Type t) => typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract
            && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);

        // Engine objects without a parameterless constructor (Texture2D) get their shortest one with default arguments.
        static Object Placeholder(Type type)
        {
            var ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(c => c.GetParameters().Length).First();
            return (Object)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
        }

        static Object Read(string file, string key)
        {
            var json = JObject.Parse(File.ReadAllText(file));
            var reader = new DataReader(key);
            var name = (string)json["name"] ?? Path.GetFileNameWithoutExtension(file);
            if (json["type"] == null)
            {
                var root = reader.BuildPrefab(json, name);
                s_cache[file] = root;
                reader.FillAll();
                return root;
            }
            var type = FindType((string)json["type"]);
            if (type == null || !typeof(Object).IsAssignableFrom(type) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError($"AssetData '{key}': '{json["type"]}' is not an asset type.");
                return null;
            }
            var asset = typeof(ScriptableObject).IsAssignableFrom(type) ? (Object)Activator.CreateInstance(type, true) : Placeholder(type);
            asset.name = name;
            s_cache[file] = asset;
            reader.Fill(asset, json, "type", "name");
            if (asset is ScriptableObject)
            {
                Engine.Call(asset, "Awake", null);
                Engine.Call(asset, "OnEnable", null);
            }
            return asset;
        }

        /// <summary>An object as a field's type: a GameObject or component gives its (named) component or its GameObject.</summary>
        internal static Object Fit(Object o, Type type, string component, string what)
        {
            if (o == null) return null;
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (component != null)
            {
                o = go?.m_components.FirstOrDefault(c => c.GetType().Name == component || c.GetType().FullName == component);
                if (o == null) Debug.LogError($"AssetData: '{what}' has no component {component}.");
            }
            if (o == null || type.IsInstanceOfType(o)) return o;
            if (go != null && type == typeof(GameObject)) return go;
            if (go != null && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) is Component found) return found;
            Debug.LogError($"AssetData: '{what}' is a {o.GetType().Name}, not a {type.Name}.");
            return null;
        }

        /// <summary>A type by full name in any loaded assembly; on a miss, the assemblies beside the program are loaded once.</summary>
        internal static Type FindType(string name)
        {
            if (name == null) return null;
            if (s_types.TryGetValue(name, out var type)) return type;
            type = Search(name);
            if (type == null && !s_probed)
            {
                s_probed = true;
                foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { Assembly.Load(Path.GetFileNameWithoutExtension(dll)); }
                    catch (Exception) { }
                }
                type = Search(name);
            }
            if (type != null) s_types[name] = type;
            return type;
        }

        static Type Search(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
    }
}
