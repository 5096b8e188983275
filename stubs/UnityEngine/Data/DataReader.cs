// Stand-in for Unity's deserialization of one asset: builds a prefab's object tree and sets field values from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.AddressableAssets;
using UnityEngine.Serialization;

namespace UnityEngine
{
    internal sealed class DataReader
    {
        readonly string m_key;
        GameObject m_root;
        readonly List<(object target, JObject data)> m_fills = new List<(object, JObject)>();

        public DataReader(string key) { m_key = key; }

        // ---- prefabs: the whole tree first, then the fields, so "#Path" finds any object in it ----

        public GameObject BuildPrefab(JObject json, string name) => m_root = Build(json, name);

        public void FillAll()
        {
            foreach (var (target, data) in m_fills)
            {
                if (target is Behaviour) Fill(target, data, "type", "enabled");
                else Fill(target, data, "type");
            }
        }

        GameObject Build(JObject json, string name)
        {
            var go = new GameObject((string)json["name"] ?? name, false);
            go.m_activeSelf = (bool?)json["active"] ?? true;
            if (json["tag"] != null) go.tag = (string)json["tag"];
            if (json["layer"] is JToken layer)
            {
                go.layer = layer.Type == JTokenType.Integer ? (int)layer : LayerMask.NameToLayer((string)layer);
                if (go.layer < 0) Error($"no layer '{layer}'");
            }
            foreach (JObject data in json["components"] ?? new JArray())
            {
                var type = AssetData.FindType((string)data["type"]);
                if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                {
                    Error($"'{data["type"]}' is not a component type");
                    continue;
                }
                var c = go.AttachComponent(type);
                if (c is Behaviour b) b.m_enabled = (bool?)data["enabled"] ?? true;
                m_fills.Add((c, data));
            }
            // A saved prefab holds the components its scripts require.
            for (int i = 0; i < go.m_components.Count; i++)
                foreach (RequireComponent req in go.m_components[i].GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                        if (r != null && go.GetComponent(r) == null) go.AttachComponent(r);
            var t = go.transform;
            if (json["position"] != null) t.localPosition = (Vector3)Read(json["position"], typeof(Vector3));
            if (json["rotation"] != null) t.localEulerAngles = (Vector3)Read(json["rotation"], typeof(Vector3));
            if (json["scale"] != null) t.localScale = (Vector3)Read(json["scale"], typeof(Vector3));
            foreach (JObject child in json["children"] ?? new JArray())
            {
                var ct = Build(child, "GameObject").transform;
                ct.m_parent = t;
                t.m_children.Add(ct);
            }
            foreach (var c in go.m_components)
                if (!m_fills.Any(f => ReferenceEquals(f.target, c))) m_fills.Add((c, new JObject()));
            return go;
        }

        // ---- fields ----

        public void Fill(object target, JObject data, params string[] skip)
        {
            var type = target.GetType();
            foreach (var p in data.Properties())
            {
                if (skip.Contains(p.Name)) continue;
                var member = Member(type, p.Name);
                if (member == null)
                {
                    // Unity drops serialized data for a field a type no longer has without a word;
                    // this reader logs each such property as a warning and goes on with the rest.
                    Debug.LogWarning($"AssetData '{m_key}': {type.Name} has no serialized field '{p.Name}'.");
                    continue;
                }
                try
                {
                    if (member is FieldInfo f) f.SetValue(target, Read(p.Value, f.FieldType));
                    else ((PropertyInfo)member).SetValue(target, Read(p.Value, ((PropertyInfo)member).PropertyType));
                }
                catch (Exception e)
                {
                    Error($"{type.Name}.{p.Name}: {e.InnerException?.Message ?? e.Message}");
                }
            }
            FillDefaults(target, 0);
        }

        // A serialized field (or the name it was serialized as before); on the engine's own components, a public property or field.
        static MemberInfo Member(Type type, string name)
        {
            foreach (var f in SerializedFields.Of(type))
                if (f.Name == name || f.GetCustomAttributes<FormerlySerializedAsAttribute>().Any(a => a.oldName == name)) return f;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly != typeof(Object).Assembly) continue;
                if (t.GetProperty(name, flags) is PropertyInfo p && p.SetMethod != null && p.SetMethod.IsPublic) return p;
                if (t.GetField(name, flags) is FieldInfo f && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) return f;
            }
            return null;
        }

        // Unity leaves no serialized string, list, array or [Serializable] class field null.
        static void FillDefaults(object target, int depth)
        {
            foreach (var f in SerializedFields.Of(target.GetType()))
                if (!f.FieldType.IsValueType && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(target) == null)
                    f.SetValue(target, Default(f.FieldType, depth + 1));
        }

        static object Default(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsValueType || IsList(type)) return Activator.CreateInstance(type);
            if (!SerializedFields.IsSerializableClass(type) || depth > 10) return null;
            var o = Create(type);
            FillDefaults(o, depth);
            return o;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object Create(Type type) =>
            type == typeof(Color) ? new Color(0f, 0f, 0f, 1f)
            : type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);

        object Read(JToken tok, Type type)
        {
            if (tok == null || tok.Type == JTokenType.Null) return Default(type, 0);
            if (typeof(Object).IsAssignableFrom(type)) return Reference(tok, type);
            if (type == typeof(string)) return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Formatting.None);
            if (type.IsEnum) return tok.Type == JTokenType.String ? Enum.Parse(type, (string)tok) : Enum.ToObject(type, (long)tok);
            if (type.IsPrimitive) return Convert.ChangeType(((JValue)tok).Value, type, CultureInfo.InvariantCulture);
            if (type == typeof(LayerMask))
                return (LayerMask)(tok.Type == JTokenType.Integer ? (int)tok
                    : LayerMask.GetMask(tok is JArray names ? names.Select(n => (string)n).ToArray() : new[] { (string)tok }));
            if (type.IsArray || IsList(type))
            {
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = ((JArray)tok).Select(x => Read(x, et)).ToArray();
                var list = type.IsArray ? Array.CreateInstance(et, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    if (list is Array a) a.SetValue(items[i], i);
                    else list.Add(items[i]);
                }
                return list;
            }
            if (typeof(AssetReference).IsAssignableFrom(type) && tok.Type == JTokenType.String)
            {
                var r = (AssetReference)Create(type);
                // The text after "@" is stored as the reference's GUID, so here it holds an asset
                // key, where Unity's AssetReference holds the asset's GUID.
                r.m_AssetGUID = ((string)tok).TrimStart('@');
                return r;
            }
            // A [SerializeReference] field holds a subclass, named by "type"; otherwise "type" is a field of its own.
            bool subclass = tok is JObject typed && typed["type"] != null && AssetData.FindType((string)typed["type"]) is Type sub && type.IsAssignableFrom(sub);
            if (subclass) type = AssetData.FindType((string)tok["type"]);
            var obj = Create(type);
            if (tok is JArray values)
            {
                // Unity's structs as [x, y, z], [r, g, b, a], [x, y, width, height]…: their fields in order.
                var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                // Unity's own files write these structs as maps such as {x: 1, y: 2, z: 3}; here
                // an array sets the public fields by position, while an object sets them by name
                // through Fill.
                for (int i = 0; i < values.Count && i < fields.Length; i++) fields[i].SetValue(obj, Read(values[i], fields[i].FieldType));
            }
            else if (subclass) Fill(obj, (JObject)tok, "type");
            else Fill(obj, (JObject)tok);
            return obj;
        }

        // "@key" is another asset, "#Child/Path" an object of this prefab ("#" its root); ":Type" after either picks a component by type name.
        Object Reference(JToken tok, Type type)
        {
            var text = (string)tok;
            var parts = text.Substring(Math.Min(1, text.Length)).Split(':', 2);
            var component = parts.Length > 1 ? parts[1] : null;
            if (text.StartsWith("@"))
            {
                var asset = AssetData.Load(parts[0], component == null ? type : typeof(Object));
                if (asset == null && !AssetData.Exists(parts[0])) Error($"no asset '{parts[0]}'");
                return AssetData.Fit(asset, type, component, text);
            }
            if (text.StartsWith("#") && m_root != null)
            {
                var t = parts[0].Length == 0 ? m_root.transform : m_root.transform.Find(parts[0]);
                if (t == null) Error($"no object '{text}' in the prefab");
                return AssetData.Fit(t?.gameObject, type, component, text);
            }
            Error($"'{text}' is not a reference (\"@key\" or, in a prefab, \"#Child/Path\")");
            return null;
        }

        void Error(string message) => Debug.LogError($"AssetData '{m_key}': {message}.");
    }
}
