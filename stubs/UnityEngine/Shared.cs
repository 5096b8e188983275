// Stand-in for Unity types that several engine areas share: Sprite, Rect, Bounds, LayerMask and the
// project settings (layers, tags, the 2D layer collision matrix).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>Art is a blank placeholder named after its key.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        /// <summary>
        /// Bounds are centred on the origin with the rect's size in pixels, and Create below drops
        /// the pivot, unlike Unity, which divides by pixels per unit (100 by default for
        /// Sprite.Create) and places the bounds by the pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0f));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 position => new Vector2(x, y);
        public Vector2 size => new Vector2(width, height);
        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
        public float xMin => x;
        public float yMin => y;
        public float xMax => x + width;
        public float yMax => y + height;
        public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        public bool Overlaps(Rect o) => o.xMax > xMin && o.xMin < xMax && o.yMax > yMin && o.yMin < yMax;
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public void Encapsulate(Vector3 p)
        {
            var lo = Vector3.Min(min, p);
            var hi = Vector3.Max(max, p);
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }
        public Vector3 ClosestPoint(Vector3 p) => new Vector3(
            Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        public override string ToString() => $"Center: {center}, Extents: {extents}";
    }

    [Serializable]
    public struct LayerMask
    {
        public int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
        public static int NameToLayer(string layerName) => Array.IndexOf(ProjectSettings.Layers, layerName);
        public static string LayerToName(int layer) =>
            layer >= 0 && layer < ProjectSettings.Layers.Length ? ProjectSettings.Layers[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    /// <summary>
    /// Layers, tags and the 2D layer collision matrix. Unity keeps them in the project settings;
    /// here they are read from a JSON file: {"layers": ["Default", …], "tags": [...],
    /// "ignoreCollisions": [["Player", "PlayerBullet"], …], "gravity": [0, 0]} (2D gravity, default (0, -9.81)).
    /// </summary>
    public static class ProjectSettings
    {
        public static string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static string[] Tags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        public static Vector2 Gravity = new Vector2(0f, -9.81f);
        static readonly HashSet<(int, int)> s_ignored = new HashSet<(int, int)>();

        public static void Load(string file)
        {
            var json = JObject.Parse(File.ReadAllText(file));
            Layers = json["layers"]?.ToObject<string[]>() ?? Layers;
            Tags = json["tags"]?.ToObject<string[]>() ?? Tags;
            if (json["gravity"] is JArray g) Gravity = new Vector2((float)g[0], (float)g[1]);
            s_ignored.Clear();
            foreach (var pair in json["ignoreCollisions"] ?? new JArray())
                IgnoreLayerCollision(LayerMask.NameToLayer((string)pair[0]), LayerMask.NameToLayer((string)pair[1]), true);
        }

        /// <summary>
        /// There is no range check: a name that is not a layer gives -1 through NameToLayer in Load
        /// and is stored as it is, where Unity's Physics2D.IgnoreLayerCollision throws for layers
        /// outside 0 to 31.
        /// </summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore)
        {
            if (ignore) { s_ignored.Add((a, b)); s_ignored.Add((b, a)); }
            else { s_ignored.Remove((a, b)); s_ignored.Remove((b, a)); }
        }

        public static bool LayersCollide(int a, int b) => !s_ignored.Contains((a, b));
    }
}
