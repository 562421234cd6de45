// Stand-in for Unity's 2D physics: box colliders on layers, raycasts against them, trigger enter
// messages, and dynamic bodies that move by their velocity (no gravity, no collision response).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 half => Vector2.zero;
        Vector3 center => transform.position + transform.TransformDirection(offset);
        internal Vector2 min => center - (Vector3)half;
        internal Vector2 max => center + (Vector3)half;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Half extents come from size alone, so the transform's scale is ignored, whereas Unity
        /// scales a box collider by it.
        /// </summary>
        internal override Vector2 half => new Vector2(size.x / 2, size.y / 2);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    /// <summary>The project's layer names, as its settings give them; the host fills them in.</summary>
    public static class LayerMask
    {
        public static string[] names = new string[32];

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics2D
    {
        static bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        /// <summary>The nearest hit, or one whose collider is null.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = Vector3.Normalize(direction);
            var hits = new List<RaycastHit2D>();
            foreach (var c in Engine.Live<Collider2D>())
            {
                float near = 0, far = distance;
                if ((layerMask & 1 << c.gameObject.layer) != 0
                    && Slab(origin.x, d.x, c.min.x, c.max.x, ref near, ref far)
                    && Slab(origin.y, d.y, c.min.y, c.max.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, distance = near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float origin, float d, float low, float high, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-6f) return origin >= low && origin <= high;
            float a = (low - origin) / d, b = (high - origin) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }

        /// <summary>Moves the dynamic bodies, then tells both sides of each trigger overlap that has just begun.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.Live<Rigidbody2D>())
                if (body.bodyType == RigidbodyType2D.Dynamic) body.transform.position += (Vector3)body.velocity * deltaTime;
            var colliders = Engine.Live<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || ignored[a.gameObject.layer, b.gameObject.layer]
                        || a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only enter messages are sent, and neither collider needs a Rigidbody2D.
                    // Unity also sends OnTriggerStay2D and OnTriggerExit2D, and it sends no
                    // trigger message unless at least one of the pair has a Rigidbody2D.
                    a.gameObject.Send("OnTriggerEnter2D", b);
                    b.gameObject.Send("OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }
}
