// Stand-in for Unity's physics (Rigidbody, colliders, raycasts, contact messages), plain: gravity and contacts, no collision response; written from the game's callers.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        [NonSerialized] public Vector3 velocity;
        [NonSerialized] public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// Velocity changes at once, and Force and Acceleration are scaled by Time.deltaTime. Unity
        /// applies an added force at the next physics step over the fixed timestep and ignores it
        /// on a kinematic body, which this stub does not check.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        // Pushes away from the explosion (lowered by upwardsModifier), full force at the centre
        // falling linearly to zero at the radius; nothing beyond it.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 p = transform.position;
            float dist = (p - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            Vector3 dir = p - (explosionPosition - Vector3.up * upwardsModifier);
            dir = dir.sqrMagnitude > 1e-10f ? dir.normalized : Vector3.up;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(dir * (explosionForce * falloff), mode);
        }
    }

    // World-space, axis-aligned shape of a collider (rotation ignored).
    internal struct Shape
    {
        public bool sphere;
        public Vector3 c, h;   // centre, half extents (box)
        public float r;        // radius (sphere)

        Vector3 ClosestOnBox(Vector3 p) => new Vector3(
            Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));

        public bool Contains(Vector3 p) => sphere ? (p - c).sqrMagnitude <= r * r
            : Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y && Math.Abs(p.z - c.z) <= h.z;

        public bool Overlaps(in Shape o)
        {
            if (!sphere && !o.sphere)
                return Math.Abs(c.x - o.c.x) <= h.x + o.h.x && Math.Abs(c.y - o.c.y) <= h.y + o.h.y && Math.Abs(c.z - o.c.z) <= h.z + o.h.z;
            if (sphere && o.sphere) return (c - o.c).sqrMagnitude <= (r + o.r) * (r + o.r);
            Shape box = sphere ? o : this, ball = sphere ? this : o;
            return (box.ClosestOnBox(ball.c) - ball.c).sqrMagnitude <= ball.r * ball.r;
        }

        // Entry distance and surface normal of a ray (unit direction) starting outside the shape.
        public bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0f; n = Vector3.zero;
            if (sphere)
            {
                Vector3 oc = o - c;
                float b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0f) return false;
                n = (o + d * t - c).normalized;
                return true;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = c[i] - h[i], hi = c[i] + h[i];
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; n = Vector3.zero; n[i] = d[i] > 0 ? -1f : 1f; }
                if (t2 < far) far = t2;
                if (near > far) return false;
            }
            if (near < 0f) return false;
            t = near;
            return true;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => transform.GetComponentInParent<Rigidbody>();
        internal virtual bool GetShape(out Shape s) { s = default; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool GetShape(out Shape s)
        {
            Vector3 l = transform.lossyScale;
            s = new Shape
            {
                c = transform.TransformPoint(center),
                h = new Vector3(Math.Abs(size.x * l.x), Math.Abs(size.y * l.y), Math.Abs(size.z * l.z)) * 0.5f
            };
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override bool GetShape(out Shape s)
        {
            Vector3 l = transform.lossyScale;
            float k = Math.Max(Math.Abs(l.x), Math.Max(Math.Abs(l.y), Math.Abs(l.z)));
            s = new Shape { sphere = true, c = transform.TransformPoint(center), r = Math.Abs(radius) * k };
            return true;
        }
    }

    // What the other side of a contact looks like to the receiver.
    public class Collision
    {
        internal Collision(Collider other, Rigidbody otherBody) { collider = other; rigidbody = otherBody; }
        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Nearest enabled collider on an active object of a layer in layerMask along the ray, within
        // maxDistance. Colliders that contain the ray's origin are skipped; triggers are hit too.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            Vector3 dir = ray.direction.normalized;
            if (dir.sqrMagnitude < 0.5f) return false;
            bool found = false;
            foreach (var e in Live())
            {
                // The default mask of -1 here includes the Ignore Raycast layer. Unity's default
                // mask, Physics.DefaultRaycastLayers, leaves that layer out.
                if ((layerMask & (1 << e.col.gameObject.layer)) == 0 || e.shape.Contains(ray.origin) || !e.shape.Ray(ray.origin, dir, out float t, out Vector3 n)) continue;
                if (t > maxDistance || (found && t >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = ray.origin + dir * t, normal = n, distance = t, collider = e.col };
                found = true;
            }
            return found;
        }

        // Enabled colliders on active scene objects (FindObjectsOfType leaves out inactive and destroyed ones).
        static List<Entry> Live()
        {
            var live = new List<Entry>();
            foreach (var col in Object.FindObjectsOfType<Collider>())
                if (col.enabled && col.GetShape(out Shape s))
                    live.Add(new Entry { col = col, body = col.attachedRigidbody, shape = s });
            return live;
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) ||
                (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));
            public int GetHashCode((Collider, Collider) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }

        // Pairs that got their enter message and still overlap; pairs that no longer overlap (or whose
        // objects are gone) drop out at the next step, and a world reset clears them.
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());
        static Physics() { EngineHost.Resetting += () => touching.Clear(); }

        struct Entry { public Collider col; public Rigidbody body; public Shape shape; }

        // Called by the core once per frame, before Update.
        internal static void Step(float dt)
        {
            // Bodies move with no drag and no angular drag, so a spinning body keeps its angular
            // velocity for ever. Unity's Rigidbody has a default angular drag of 0.05 that slows
            // it.
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb == null || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                Transform t = rb.transform;
                t.position += rb.velocity * dt;
                float w = rb.angularVelocity.magnitude;
                if (w > 1e-6f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
            }

            var live = Live();

            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            var messages = new List<(Entry a, Entry b, string name, bool trigger)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Entry a = live[i], b = live[j];
                    if (a.body is null && b.body is null) continue;
                    if (ReferenceEquals(a.body, b.body) || !a.shape.Overlaps(b.shape)) continue;
                    bool trigger = a.col.isTrigger || b.col.isTrigger;
                    bool dynamic = (a.body is not null && !a.body.isKinematic) || (b.body is not null && !b.body.isKinematic);
                    var key = (a.col, b.col);
                    if (touching.Contains(key))
                    {
                        now.Add(key);
                        // A lasting pair only gets OnCollisionStay. Unity also sends OnTriggerStay
                        // every physics step. This stub never sends OnTriggerExit or
                        // OnCollisionExit when a pair separates, but Unity does.
                        if (!trigger && dynamic) messages.Add((a, b, "OnCollisionStay", false));
                    }
                    else if (trigger || dynamic)
                    {
                        now.Add(key);
                        messages.Add((a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger));
                    }
                }
            touching = now;

            foreach (var m in messages)
            {
                Send(m.a, m.b, m.name, m.trigger);
                Send(m.b, m.a, m.name, m.trigger);
            }
        }

        // To the receiver collider's object and, when different, to its rigidbody's object (as Unity does).
        static void Send(Entry self, Entry other, string name, bool trigger)
        {
            if (self.col == null || other.col == null) return;
            object arg = trigger ? other.col : new Collision(other.col, other.body);
            GameObject go = self.col.gameObject;
            if (go.activeInHierarchy) go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            if (self.body != null && self.body.gameObject != go && self.body.gameObject.activeInHierarchy)
                self.body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
