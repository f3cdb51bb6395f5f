// Stand-in for the Unity engine's 2D physics: a Rigidbody2D moves by its velocity and gravity each
// fixed step; colliders are data. There is no collision detection: the host reports contacts.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool simulated = true;

        /// <summary>
        /// A force changes the velocity by force x fixedDeltaTime / mass.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
        }

        internal void Step(float deltaTime)
        {
            if (!simulated)
            {
                return;
            }
            velocity += Physics2D.gravity * (gravityScale * deltaTime);
            transform.position += (Vector3)(velocity * deltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>
    /// What the host reports when the ball meets a collider.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }
}
