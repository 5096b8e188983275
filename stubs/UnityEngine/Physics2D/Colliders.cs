// Stand-in for Unity's 2D colliders: Collider2D, BoxCollider2D, CircleCollider2D and CapsuleCollider2D as world-space shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical, Horizontal }

    /// <summary>A plain Collider2D (as RequireComponent adds it) has no shape and touches nothing.</summary>
    public class Collider2D : Behaviour
    {
        public Collider2D() => Physics2D.Hook();
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or the nearest parent: the body the collider moves with.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal virtual Shape? WorldShape() => null;
        // Position, rotation and scale apply through the transform.
        internal Vector2 World(Vector2 local) => transform.TransformPoint(offset + local);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Shape? WorldShape()
        {
            float x = size.x / 2f, y = size.y / 2f;
            return new Shape(new[] { World(new Vector2(-x, -y)), World(new Vector2(x, -y)), World(new Vector2(x, y)), World(new Vector2(-x, y)) }, 0f);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Shape? WorldShape()
        {
            var s = transform.lossyScale;
            return new Shape(new[] { World(Vector2.zero) }, radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction { get; set; }
        internal override Shape? WorldShape()
        {
            bool vertical = direction == CapsuleDirection2D.Vertical;
            float r = (vertical ? size.x : size.y) / 2f, half = Mathf.Max(0f, (vertical ? size.y : size.x) / 2f - r);
            var end = vertical ? new Vector2(0f, half) : new Vector2(half, 0f);
            var s = transform.lossyScale;
            return new Shape(new[] { World(-end), World(end) }, r * Mathf.Abs(vertical ? s.x : s.y));
        }
    }

    /// <summary>A convex world-space shape: a point, segment or polygon, grown by a radius.</summary>
    internal readonly struct Shape
    {
        readonly Vector2[] m_points;
        readonly float m_radius;
        readonly Vector2 m_min, m_max;
        public Shape(Vector2[] points, float radius)
        {
            m_points = points;
            m_radius = radius;
            m_min = new Vector2(points.Min(p => p.x) - radius, points.Min(p => p.y) - radius);
            m_max = new Vector2(points.Max(p => p.x) + radius, points.Max(p => p.y) + radius);
        }

        // The feature facing dir (a vertex or an edge): how far it reaches along dir, and its span across dir.
        void Feature(Vector2 dir, out float reach, out float lo, out float hi)
        {
            float r = m_points.Max(p => Vector2.Dot(p, dir));
            var across = m_points.Where(p => Vector2.Dot(p, dir) > r - 1E-4f).Select(p => Vector2.Dot(p, Vector2.Perpendicular(dir))).ToArray();
            reach = r + m_radius;
            lo = across.Min();
            hi = across.Max();
        }

        /// <summary>The middle of where the facing features of a and b meet; the normal points from a to b.</summary>
        public static Vector2 ContactPoint(Shape a, Shape b, Vector2 normal)
        {
            a.Feature(normal, out var ra, out var alo, out var ahi);
            b.Feature(-normal, out var rb, out var blo, out var bhi);
            float across = (Mathf.Max(alo, -bhi) + Mathf.Min(ahi, -blo)) / 2f;
            return Vector2.Perpendicular(normal) * across + normal * ((ra - rb) / 2f);
        }

        void Project(Vector2 axis, out float min, out float max)
        {
            min = float.PositiveInfinity;
            max = float.NegativeInfinity;
            foreach (var p in m_points)
            {
                float d = Vector2.Dot(p, axis);
                min = Mathf.Min(min, d);
                max = Mathf.Max(max, d);
            }
            min -= m_radius;
            max += m_radius;
        }

        IEnumerable<Vector2> EdgeNormals()
        {
            if (m_points.Length < 2) yield break;
            for (int i = 0; i < m_points.Length; i++)
                yield return Vector2.Perpendicular(m_points[(i + 1) % m_points.Length] - m_points[i]).normalized;
        }

        /// <summary>
        /// Separating-axis test over the edge normals, the vertex-to-vertex directions and the world axes.
        /// Returns the gap (negative: the overlap depth) and the normal that points from a to b. Shapes whose
        /// boxes lie apart return only that gap, a lower bound.
        /// </summary>
        public static float Separation(Shape a, Shape b, out Vector2 normal)
        {
            normal = Vector2.up;
            float boxGap = Mathf.Max(Mathf.Max(b.m_min.x - a.m_max.x, a.m_min.x - b.m_max.x), Mathf.Max(b.m_min.y - a.m_max.y, a.m_min.y - b.m_max.y));
            if (boxGap > 0.1f) return boxGap;
            var axes = new List<Vector2> { Vector2.right, Vector2.up };
            axes.AddRange(a.EdgeNormals());
            axes.AddRange(b.EdgeNormals());
            foreach (var p in a.m_points)
                foreach (var q in b.m_points) axes.Add((q - p).normalized);
            float best = float.NegativeInfinity;
            foreach (var axis in axes)
            {
                if (axis.sqrMagnitude < 0.5f) continue;
                a.Project(axis, out var amin, out var amax);
                b.Project(axis, out var bmin, out var bmax);
                float ahead = bmin - amax, behind = amin - bmax;
                float gap = Mathf.Max(ahead, behind);
                if (gap <= best) continue;
                best = gap;
                normal = ahead >= behind ? axis : -axis;
            }
            return best;
        }
    }
}
