// Stand-in for Instantiate's copy: a deep copy of an object tree through its serialized fields, in
// which references into the copied tree point into the copy and other references stay as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? placement)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object> { [so] = copy });
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);

            var t = clone.transform;
            if (parent != null)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
                if (worldSpace && placement == null)
                {
                    t.position = sourceGo.transform.position;
                    t.rotation = sourceGo.transform.rotation;
                }
            }
            else Engine.Roots.Add(clone);
            if (placement.HasValue)
            {
                t.position = placement.Value.pos;
                t.rotation = placement.Value.rot;
            }
            Engine.Register(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            foreach (var c in src.m_components)
            {
                if (c.m_destroyed) continue;
                var copy = go.AttachComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                map[c] = copy;
            }
            var st = src.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            go.transform.CopyLayout(st);
            foreach (var child in st.m_children)
            {
                if (child.gameObject.m_destroyed) continue;
                var cc = CloneTree(child.gameObject, map).transform;
                cc.m_parent = go.transform;
                go.transform.m_children.Add(cc);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields.Of(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // Null stays null here for every type. Unity's serializer, outside
            // [SerializeReference] fields, gives the copy a fresh instance of a [Serializable]
            // class in place of null.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array arr)
            {
                var et = type.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), et, map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var et = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, et, map));
                return copy;
            }
            var vt = value.GetType();
            if (vt.IsValueType && vt.Namespace != null && vt.Namespace.StartsWith("UnityEngine")) return value;
            if (!SerializedFields.IsSerializableClass(vt)) return value;
            var result = vt.GetConstructor(Type.EmptyTypes) != null || vt.IsValueType
                ? Activator.CreateInstance(vt, true)
                : RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(value, result, map);
            return result;
        }
    }
}
