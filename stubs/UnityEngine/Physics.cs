// Stand-in for the Unity engine (UnityEngine): plain physics. Colliders are boxes, spheres and capsules placed by their
// transforms; rigidbodies move by velocity and gravity, and a solid collider without a rigidbody pushes them out and stops
// their velocity into it (and their slide when they stand on it); trigger and collision messages come from the fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public abstract Bounds bounds { get; }
        internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The box keeps to the world axes: the transform's rotation moves its center but
                // never turns it, whereas Unity's box collider turns with its transform.
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * WorldRadius); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The capsule always stands along its local Y axis and is treated everywhere as
                // its box of bounds, while Unity's capsule can lie along X or Z and has rounded
                // ends.
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)), h = Mathf.Max(height * Mathf.Abs(s.y), 2 * r);
                return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, h, 2 * r));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        // A body's mass is 1: an impulse and a change of velocity are the same.
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

        /// <summary>
        /// Only the collider's own enabled flag is checked, so raycasts, OverlapSphere and the
        /// fixed step also see colliders on inactive game objects, which Unity's physics leaves
        /// out.
        /// </summary>
        static List<Collider> Colliders() { return Engine.AllComponents().OfType<Collider>().Where(c => c.enabled).ToList(); }
        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return Vector3.Distance(sa.bounds.center, sb.bounds.center) <= sa.WorldRadius + sb.WorldRadius;
            if (a is SphereCollider s1) return SphereTouches(s1.bounds.center, s1.WorldRadius, b.bounds);
            if (b is SphereCollider s2) return SphereTouches(s2.bounds.center, s2.WorldRadius, a.bounds);
            return a.bounds.Intersects(b.bounds);
        }

        static bool SphereTouches(Vector3 center, float radius, Bounds box)
        {
            Vector3 min = box.min, max = box.max;
            var closest = new Vector3(Mathf.Clamp(center.x, min.x, max.x), Mathf.Clamp(center.y, min.y, max.y), Mathf.Clamp(center.z, min.z, max.z));
            return (closest - center).sqrMagnitude <= radius * radius;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Colliders().Where(c => InMask(c, layerMask) && (c is SphereCollider s
                ? Vector3.Distance(s.bounds.center, position) <= s.WorldRadius + radius
                : SphereTouches(position, radius, c.bounds))).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                float? t = c is SphereCollider s ? RaySphere(origin, d, s.bounds.center, s.WorldRadius) : RayBox(origin, d, c.bounds);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { point = origin + d * t.Value };
                    found = true;
                }
            }
            return found;
        }

        static float? RayBox(Vector3 o, Vector3 d, Bounds b)
        {
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                if (Mathf.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return null; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            // A ray that starts inside a box hits it at distance 0 here, and RaySphere does the
            // same for a sphere; Unity's raycast does not detect a collider that holds the ray's
            // origin.
            return tmin;
        }

        static float? RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r;
            if (q > 0 && b > 0) return null;
            float disc = b * b - q;
            if (disc < 0) return null;
            return Mathf.Max(0, -b - Mathf.Sqrt(disc));
        }

        // One fixed step: rigidbodies move, then overlaps that begin or end send their messages.
        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            Dictionary<Collider, Rigidbody> body = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            List<Collider> walls = colliders.Where(x => !x.isTrigger && body[x] == null).ToList();
            foreach (Rigidbody rb in Engine.AllComponents().OfType<Rigidbody>().ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                foreach (Collider c in colliders.Where(x => !x.isTrigger && body[x] == rb))
                    foreach (Collider wall in walls)
                        PushOut(rb, c.bounds, wall.bounds);
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = body[a], rb = body[b];
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Contact(a, b, true);
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList()) Contact(a, b, false);
            touching.Clear();
            touching.UnionWith(now);
        }

        // A body stands on and is stopped by solid colliders without a rigidbody: it is moved out along the axis of
        // least overlap, and its velocity into them is dropped.
        static void PushOut(Rigidbody rb, Bounds a, Bounds b)
        {
            if (!a.Intersects(b)) return;
            Vector3 up = new Vector3(0, b.max.y - a.min.y, 0), down = new Vector3(0, b.min.y - a.max.y, 0);
            Vector3 right = new Vector3(b.max.x - a.min.x, 0, 0), left = new Vector3(b.min.x - a.max.x, 0, 0);
            Vector3 front = new Vector3(0, 0, b.max.z - a.min.z), back = new Vector3(0, 0, b.min.z - a.max.z);
            Vector3 push = new[] { up, down, right, left, front, back }.OrderBy(p => p.sqrMagnitude).First();
            rb.transform.position += push;
            Vector3 v = rb.velocity;
            if (push.x * v.x < 0) v.x = 0;
            if (push.y * v.y < 0) v.y = 0;
            if (push.z * v.z < 0) v.z = 0;
            if (push.y > 0) { v.x = 0; v.z = 0; }   // standing on it: friction stops the slide
            rb.velocity = v;
        }

        static void Contact(Collider a, Collider b, bool enter)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, enter ? "OnTriggerEnter" : "OnTriggerExit", b);
                Send(b, enter ? "OnTriggerEnter" : "OnTriggerExit", a);
            }
            else if (enter)
            {
                Send(a, "OnCollisionEnter", new Collision { collider = b });
                Send(b, "OnCollisionEnter", new Collision { collider = a });
            }
        }

        static void Send(Collider to, string message, object arg)
        {
            if (!to.Live) return;
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled) Engine.Call(mb, message, arg, true);
        }
    }
}
