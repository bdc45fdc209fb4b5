// Stand-in for Unity's 2D physics: no simulation. Bodies keep velocity and mass; the queries test
// circles against the active colliders; collision and trigger messages come from the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // ForceMode2D.Force is ignored here, unlike Unity, which applies the force over the
            // physics step, so only an impulse changes velocity.
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual float Radius => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class SurfaceEffector2D : Behaviour
    {
        public int colliderMask = -1;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>Built by the host for the collision messages it sends.</summary>
    public class Collision2D
    {
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>
        /// The default mask of -1 covers every layer, while Unity's default for these queries
        /// leaves out the Ignore Raycast layer.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            Colliders(layerMask).FirstOrDefault(c => ((Vector2)c.transform.position - point).magnitude <= radius + c.Radius);

        /// <summary>Every collider that the circle touches on its way from origin along direction.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var dir = direction.normalized;
            return Colliders(layerMask).Where(c =>
            {
                var center = (Vector2)c.transform.position;
                var along = Mathf.Clamp(Vector2.Dot(center - origin, dir), 0, distance);
                return (center - (origin + dir * along)).magnitude <= radius + c.Radius;
            }).Select(c => new RaycastHit2D { collider = c, rigidbody = c.attachedRigidbody }).ToArray();
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Add((collider1, collider2));

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) =>
            ignored.Contains((collider1, collider2)) || ignored.Contains((collider2, collider1));
    }
}
