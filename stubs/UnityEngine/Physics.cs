// Stand-in for UnityEngine physics: colliders as world-space boxes, ray tests against them and trigger messages; no physics engine.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds { get { WorldBox(out Vector3 a, out Vector3 b); return new Bounds((a + b) * 0.5f, b - a); } }
        internal bool IsLive => this && enabled && gameObject.activeInHierarchy;
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; }
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            min = Vector3.one * float.PositiveInfinity;
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -s.x : s.x, (i & 2) == 0 ? -s.y : s.y, (i & 4) == 0 ? -s.z : s.z) * 0.5f);
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is handled as its bounding cube here, so rays and trigger overlaps also reach
        /// its corners, unlike Unity, which tests a true sphere.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (2f * radius); }
    }

    public class CharacterController : Collider
    {
        public Vector3 center, velocity;
        public float radius = 0.5f, height = 2f, stepOffset = 0.3f;
        public bool isGrounded;
        public CollisionFlags collisionFlags;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius); }

        // Lands on the highest non-trigger box under its centre that its bottom reached from above (or within stepOffset below).
        public CollisionFlags Move(Vector3 motion)
        {
            // Only the landing below is resolved: walls and ceilings never stop the motion, and
            // Sides or Above is never reported, unlike Unity, which slides the capsule along
            // whatever it hits.
            WorldBox(out Vector3 from, out _);
            transform.position += motion;
            WorldBox(out Vector3 min, out Vector3 max);
            float x = (min.x + max.x) * 0.5f, z = (min.z + max.z) * 0.5f, top = float.NegativeInfinity;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!c.enabled || c.isTrigger || c.gameObject == gameObject) continue;
                c.WorldBox(out Vector3 a, out Vector3 b);
                if (x >= a.x && x <= b.x && z >= a.z && z <= b.z && min.y <= b.y && from.y >= b.y - stepOffset && b.y > top) top = b.y;
            }
            isGrounded = top > float.NegativeInfinity;
            if (isGrounded) transform.position += Vector3.up * (top - min.y);
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return collisionFlags;
        }
    }

    /// <summary>
    /// No simulation runs here: velocity and useGravity are stored but never move the body, unlike
    /// Unity.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table here, where Unity takes them from the project's
        /// layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground", "Obstacle", "Item", "Player" };
        public static int NameToLayer(string layerName) => layerName == null ? -1 : System.Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Inf = float.PositiveInfinity;
        static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>(new PairComparer());

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // Slab test against each live collider's world box; a ray starting inside a box does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.WorldBox(out Vector3 min, out Vector3 max);
                float tIn = float.NegativeInfinity, tOut = Inf;
                int axis = -1;
                for (int i = 0; i < 3 && tIn <= tOut; i++)
                {
                    float o = A(origin, i), di = A(d, i), lo = A(min, i), hi = A(max, i);
                    if (Mathf.Abs(di) < 1e-8f)
                    {
                        if (o < lo || o > hi) tOut = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / di, t2 = (hi - o) / di;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tIn) { tIn = t1; axis = i; }
                    if (t2 < tOut) tOut = t2;
                }
                if (axis < 0 || tIn < 0f || tIn > tOut || tIn > maxDistance) continue;
                maxDistance = tIn;
                float s = -Mathf.Sign(A(d, axis));
                hitInfo = new RaycastHit { point = origin + d * tIn, normal = new Vector3(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f), distance = tIn, collider = c };
                found = true;
            }
            return found;
        }

        static float A(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        // Called by the core once per frame after FixedUpdate: trigger pairs need a trigger on one side and a body
        // (Rigidbody or CharacterController) on one side.
        internal static void EngineStep()
        {
            var live = new List<(Collider c, Vector3 min, Vector3 max)>();
            foreach (Collider c in Engine.Live<Collider>())
                if (c.enabled) { c.WorldBox(out Vector3 a, out Vector3 b); live.Add((c, a, b)); }
            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            foreach (var p in live)
            {
                Rigidbody rb = p.c.attachedRigidbody;
                if (!(p.c is CharacterController) && rb == null) continue;
                foreach (var q in live)
                {
                    if (!(p.c.isTrigger || q.c.isTrigger) || p.c.gameObject == q.c.gameObject
                        || p.min.x >= q.max.x || q.min.x >= p.max.x || p.min.y >= q.max.y || q.min.y >= p.max.y || p.min.z >= q.max.z || q.min.z >= p.max.z
                        || (rb != null && q.c.attachedRigidbody == rb)) continue;
                    now.Add(p.c.GetInstanceID() < q.c.GetInstanceID() ? (p.c, q.c) : (q.c, p.c));
                }
            }
            var exits = new List<(Collider, Collider)>();
            var enters = new List<(Collider, Collider)>();
            foreach (var k in pairs) if (!now.Contains(k)) exits.Add(k);
            foreach (var k in now) if (!pairs.Contains(k)) enters.Add(k);
            pairs = now;
            // Only enter and exit messages are sent. Unlike Unity, there is no OnTriggerStay and
            // no OnCollision message.
            foreach (var k in exits) Send("OnTriggerExit", k);
            foreach (var k in enters) Send("OnTriggerEnter", k);
        }

        internal static void Reset() => pairs.Clear();

        static void Send(string message, (Collider a, Collider b) k)
        {
            if (!k.a.IsLive || !k.b.IsLive) return;
            k.a.gameObject.SendMessage(message, k.b, SendMessageOptions.DontRequireReceiver);
            k.b.gameObject.SendMessage(message, k.a, SendMessageOptions.DontRequireReceiver);
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
