// Stand-in for Unity's Rigidbody2D: a body the 2D physics step moves by its velocity, gravity and forces.
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        Vector2 m_force, m_velocity;

        public Rigidbody2D() => Physics2D.Hook();
        public RigidbodyType2D bodyType { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;
        // State, not a setting: a plain field, so Instantiate and the data leave it alone.
        public Vector2 velocity { get => m_velocity; set => m_velocity = value; }

        /// <summary>A force acts over the next step; an impulse changes the velocity at once. Both divide by the mass.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force * InverseMass;
            else m_force += force;
        }

        internal float InverseMass => bodyType == RigidbodyType2D.Dynamic && mass > 0f ? 1f / mass : 0f;

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (ProjectSettings.Gravity * gravityScale + m_force * InverseMass) * dt;
                velocity *= 1f / (1f + dt * drag);
            }
            m_force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }

    }
}
