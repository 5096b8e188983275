// Stand-in for Unity's 2D physics: the fixed-step simulation, contact messages, Collision2D and the Physics2D queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct ContactPoint2D
    {
        /// <summary>
        /// Carries only the point and the normal, where Unity's ContactPoint2D also reports the two
        /// colliders, the separation and the relative velocity.
        /// </summary>
        internal ContactPoint2D(Vector2 point, Vector2 normal) { this.point = point; this.normal = normal; }
        public Vector2 point { get; }
        /// <summary>Points from the other collider towards the receiver.</summary>
        public Vector2 normal { get; }
    }

    /// <summary>What OnCollision*2D receives: the other collider and body, and the contact (none on Exit).</summary>
    public class Collision2D
    {
        readonly ContactPoint2D[] m_contacts;
        /// <summary>
        /// Unlike Unity's Collision2D, this one has no relativeVelocity, transform or contacts
        /// array.
        /// </summary>
        internal Collision2D(Collider2D collider, Collider2D otherCollider, Rigidbody2D rigidbody, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.rigidbody = rigidbody;
            m_contacts = contacts;
        }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Rigidbody2D rigidbody { get; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        /// <summary>
        /// Holds one contact, or none on Exit, where Unity can report two points for flat faces
        /// that rest on each other.
        /// </summary>
        public int contactCount => m_contacts.Length;
        public ContactPoint2D GetContact(int index) => m_contacts[index];
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        // Solid bodies this close still touch, so a resting contact stays one contact.
        const float ContactMargin = 0.01f;

        class Contact
        {
            public Collider2D A, B;
            public Rigidbody2D BodyA, BodyB;
            public bool Trigger;
            public Vector2 Point, Normal;
        }

        static Dictionary<(Collider2D, Collider2D), Contact> s_contacts = new Dictionary<(Collider2D, Collider2D), Contact>();

        static Physics2D() => Engine.AfterFixedUpdate += Simulate;
        // The first collider or body made hooks the simulation into the player loop.
        internal static void Hook() { }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Overlap(new Shape(new[] { point }, 0f), layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Overlap(new Shape(new[] { point }, radius), layerMask).ToArray();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            int n = 0;
            foreach (var c in Overlap(new Shape(new[] { point }, radius), layerMask))
            {
                if (n == results.Length) break;
                results[n++] = c;
            }
            return n;
        }

        // Queries see triggers too, as with Unity's default queriesHitTriggers.
        static IEnumerable<Collider2D> Overlap(Shape shape, int layerMask) =>
            Colliders().Where(c => (layerMask & 1 << c.collider.gameObject.layer) != 0 && Shape.Separation(shape, c.shape, out _) <= 0f)
                .Select(c => c.collider);

        static IEnumerable<GameObject> ActiveObjects() =>
            Engine.Roots.ToArray().SelectMany(r => r.transform.Walk()).Where(g => g.activeInHierarchy);

        static List<(Collider2D collider, Rigidbody2D body, Shape shape)> Colliders()
        {
            var list = new List<(Collider2D, Rigidbody2D, Shape)>();
            foreach (var go in ActiveObjects())
                foreach (var c in go.m_components.OfType<Collider2D>())
                    if (c.enabled && !c.m_destroyed && c.WorldShape() is Shape s) list.Add((c, c.attachedRigidbody, s));
            return list;
        }

        static bool IsStatic(Rigidbody2D body) => body == null || body.bodyType == RigidbodyType2D.Static;

        /// <summary>One fixed step: move the bodies, find the touching pairs, separate solid ones, then send the messages.</summary>
        static void Simulate()
        {
            foreach (var body in ActiveObjects().SelectMany(g => g.GetComponents<Rigidbody2D>()).ToArray())
                body.Integrate(Time.fixedDeltaTime);

            var colliders = Colliders();
            var now = new Dictionary<(Collider2D, Collider2D), Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (a.collider.GetInstanceID() > b.collider.GetInstanceID()) (a, b) = (b, a);
                    if (a.body == b.body || IsStatic(a.body) && IsStatic(b.body)) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (!trigger && a.body?.bodyType != RigidbodyType2D.Dynamic && b.body?.bodyType != RigidbodyType2D.Dynamic) continue;
                    if (!ProjectSettings.LayersCollide(a.collider.gameObject.layer, b.collider.gameObject.layer)) continue;
                    float gap = Shape.Separation(a.shape, b.shape, out var normal);
                    if (gap > (trigger ? 0f : ContactMargin)) continue;
                    now[(a.collider, b.collider)] = new Contact
                    {
                        A = a.collider, B = b.collider, BodyA = a.body, BodyB = b.body, Trigger = trigger,
                        Point = Shape.ContactPoint(a.shape, b.shape, normal), Normal = normal,
                    };
                    if (!trigger && gap < 0f) Separate(a.body, b.body, normal, -gap);
                }
            }

            var before = s_contacts;
            s_contacts = now;
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Send(pair.Value, "Exit");
            foreach (var pair in now) Send(pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
        }

        // Pushes the dynamic bodies apart along the normal (a to b), by inverse mass, and removes the approaching velocity.
        static void Separate(Rigidbody2D a, Rigidbody2D b, Vector2 normal, float depth)
        {
            // Unlike Unity's solver, this applies no friction, bounciness or solver iterations. It
            // moves each dynamic body out of the overlap once and removes only the approaching
            // part of the relative velocity.
            float ia = a != null ? a.InverseMass : 0f, ib = b != null ? b.InverseMass : 0f, sum = ia + ib;
            if (sum <= 0f) return;
            if (ia > 0f) a.transform.position -= (Vector3)(normal * (depth * ia / sum));
            if (ib > 0f) b.transform.position += (Vector3)(normal * (depth * ib / sum));
            float approach = Vector2.Dot((b != null ? b.velocity : Vector2.zero) - (a != null ? a.velocity : Vector2.zero), normal);
            if (approach >= 0f) return;
            float impulse = -approach / sum;
            if (ia > 0f) a.velocity -= normal * (impulse * ia);
            if (ib > 0f) b.velocity += normal * (impulse * ib);
        }

        static void Send(Contact c, string phase)
        {
            if (c.Trigger)
            {
                Notify(c.A, c.BodyA, "OnTrigger" + phase + "2D", c.B);
                Notify(c.B, c.BodyB, "OnTrigger" + phase + "2D", c.A);
                return;
            }
            bool exit = phase == "Exit";
            var contactA = exit ? new ContactPoint2D[0] : new[] { new ContactPoint2D(c.Point, -c.Normal) };
            var contactB = exit ? new ContactPoint2D[0] : new[] { new ContactPoint2D(c.Point, c.Normal) };
            Notify(c.A, c.BodyA, "OnCollision" + phase + "2D", new Collision2D(c.B, c.A, c.BodyB, contactA));
            Notify(c.B, c.BodyB, "OnCollision" + phase + "2D", new Collision2D(c.A, c.B, c.BodyA, contactB));
        }

        // The collider's object gets the message, and so does its body's object when that is another one.
        // Disabled scripts get it too, as in Unity; scripts on inactive or destroyed objects do not.
        static void Notify(Collider2D self, Rigidbody2D body, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (var mb in go.m_components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Engine.CallMessage(mb, message, arg);
            }
        }
    }
}
