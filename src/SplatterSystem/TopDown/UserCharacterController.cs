/*
 * Gives a top-down character slippery movement. Update reads the input axes every frame, and
 * FixedUpdate steers the Rigidbody2D toward the velocity that input asks for. The force it applies
 * grows with the gap between that wanted velocity and the current one, so the body speeds up and
 * slows down smoothly instead of changing speed at once.
 */
using UnityEngine;

namespace SplatterSystem.TopDown
{
    /// <summary>
    /// Basic top-down movement with just enough "steering" to feel slippery-er.
    /// Not physically accurate but good enough.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Collider2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    public class UserCharacterController : MonoBehaviour
    {
        public float speed = 14;
        public float acceleration = 6;

        protected Rigidbody2D rb;
        protected SpriteRenderer sprite;
        protected Vector2 input;

        protected virtual void Awake()
        {
            rb = GetComponent<Rigidbody2D>();
            sprite = GetComponent<SpriteRenderer>();
        }

        protected virtual void Update()
        {
            input.x = Input.GetAxis("Horizontal");
            input.y = Input.GetAxis("Vertical");
        }

        private void FixedUpdate()
        {
            // Worked example: with speed 14, input (1,0) and a velocity of (4,0), the force is
            // (10,0)*6, which is (60,0). The force shrinks to zero as the velocity nears 14. When
            // input is released, the force opposes the current velocity and brakes the body.
            Vector2 movementForce = input * speed - rb.velocity;
            rb.AddForce(movementForce * acceleration);
        }
    }
}
