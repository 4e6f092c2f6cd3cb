// Stand-in for Unity's 2D physics (Rigidbody2D, BoxCollider2D, CircleCollider2D, Physics2D) and the
// 3D Rigidbody fields that RigidbodyVelocity reads. No gravity, no collisions: velocity moves
// bodies and colliders report triggers and point hits. Not Unity's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal Vector2 Center { get { return (Vector2)transform.position + offset; } }
        internal abstract Vector2 HalfSize { get; }
        internal abstract bool Contains(Vector2 p);

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = Center - other.Center, h = HalfSize + other.HalfSize;
            if (this is CircleCollider2D a && other is CircleCollider2D b)
                return d.x * d.x + d.y * d.y <= (a.radius + b.radius) * (a.radius + b.radius);
            // A circle against a box is tested by their bounding boxes, unlike Unity, which tests
            // the exact shapes.
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfSize { get { return size * 0.5f; } }
        internal override bool Contains(Vector2 p)
        {
            Vector2 d = p - Center;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 HalfSize { get { return new Vector2(radius, radius); } }
        internal override bool Contains(Vector2 p)
        {
            Vector2 d = p - Center;
            return d.x * d.x + d.y * d.y <= radius * radius;
        }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders()
        {
            return Engine.ActiveObjects()
                .SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed);
        }

        /// <summary>The collider under the point, the newest first.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Colliders().Where(c => c.Contains(point)).OrderByDescending(c => c.id).FirstOrDefault();
        }

        // Moves bodies by their velocity, then sends OnTriggerEnter2D to both sides of each new
        // overlap in which one side has a Rigidbody2D.
        internal static void Step(HashSet<long> touching)
        {
            foreach (GameObject go in Engine.ActiveObjects())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null) go.transform.position = go.transform.position + (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> all = Colliders().ToList();
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    // Any overlapping pair with a body gets trigger messages, as there is no
                    // isTrigger flag. Unity sends OnTriggerEnter2D only when one collider is a
                    // trigger, and it also sends stay and exit messages, which are never sent
                    // here.
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    if (!a.destroyed && !b.destroyed) Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                    if (!a.destroyed && !b.destroyed) Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
