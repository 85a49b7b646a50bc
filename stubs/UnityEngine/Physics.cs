// Stand-in for Unity's physics (UnityEngine): colliders as boxes in world space, raycasts, the character
// controller, falling rigidbodies, and the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual void Box(out Vector3 center, out Vector3 half, out Quaternion rotation)
        {
            center = transform.position; half = Vector3.zero; rotation = Quaternion.identity;
        }

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c, h; Quaternion r;
            Box(out c, out h, out r);
            min = c; max = c;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = c + r * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }

        internal bool Live { get { return !destroyed && m_Enabled && go.activeInHierarchy && !go.prefab; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 c, out Vector3 half, out Quaternion rotation)
        {
            c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            rotation = transform.rotation;
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center;
        [NonSerialized] bool grounded;

        public bool isGrounded { get { return grounded; } }

        internal override void Box(out Vector3 c, out Vector3 half, out Quaternion rotation)
        {
            // Unity's CharacterController is an upright capsule, but this stub treats it as a box
            // of half size radius, height / 2, radius around position plus center, ignoring the
            // transform's rotation and scale.
            c = transform.position + center; half = new Vector3(radius, height / 2, radius); rotation = Quaternion.identity;
        }

        // Moves sideways unless a solid collider is in the way, then up or down, landing on the highest
        // solid collider below; sends OnControllerColliderHit for what it touched.
        public void Move(Vector3 motion)
        {
            // Unity's Move returns CollisionFlags and handles slopes and step offset; this stub
            // returns nothing and only moves sideways if the whole step is clear, then lands on or
            // stops under the nearest box along y.
            var touched = new List<Collider>();
            Vector3 start = transform.position;
            Vector3 side = new Vector3(motion.x, 0, motion.z);
            if (side.magnitude > 0)
            {
                List<Collider> now = Physics.Overlaps(this, Vector3.zero);
                List<Collider> blockers = Physics.Overlaps(this, side).FindAll(k => !now.Contains(k));
                if (blockers.Count == 0) transform.position = start + side;
                else touched.AddRange(blockers);
            }
            grounded = false;
            Vector3 c, h; Quaternion r;
            Box(out c, out h, out r);
            float bottom = c.y - h.y, top = c.y + h.y;
            Collider best = null;
            float edge = 0;
            foreach (Collider k in Physics.Solids(this))
            {
                Vector3 min, max;
                k.Bounds(out min, out max);
                if (!(min.x < c.x + h.x - 1e-4f && max.x > c.x - h.x + 1e-4f && min.z < c.z + h.z - 1e-4f && max.z > c.z - h.z + 1e-4f)) continue;
                if (motion.y <= 0 && max.y <= bottom + 1e-3f && max.y >= bottom + motion.y - 1e-3f && (best == null || max.y > edge)) { best = k; edge = max.y; }
                if (motion.y > 0 && min.y >= top - 1e-3f && min.y < top + motion.y && (best == null || min.y < edge)) { best = k; edge = min.y; }
            }
            Vector3 p = transform.position;
            if (best == null) transform.position = new Vector3(p.x, p.y + motion.y, p.z);
            else if (motion.y <= 0)
            {
                transform.position = new Vector3(p.x, p.y + edge - bottom, p.z);
                grounded = true;
                touched.Add(best);
            }
            else
            {
                transform.position = new Vector3(p.x, p.y + edge - top, p.z);
                touched.Add(best);
            }
            foreach (Collider k in touched)
                Engine.SendAll(go, "OnControllerColliderHit", new ControllerColliderHit { collider = k });
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<string> contacts = new HashSet<string>();
        internal static HashSet<int> ignored = new HashSet<int>();

        /// <summary>The project's layer collision matrix: these two layers don't meet.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            // Unity's IgnoreLayerCollision takes a third argument that can turn a pair back on;
            // this stub only ever adds pairs.
            ignored.Add(layer1 * 32 + layer2);
            ignored.Add(layer2 * 32 + layer1);
        }

        static bool Meet(Collider a, Collider b) { return !ignored.Contains(a.gameObject.layer * 32 + b.gameObject.layer); }

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (Collider c in Engine.All<Collider>()) if (c.Live) list.Add(c);
            return list;
        }

        static GameObject Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        internal static List<Collider> Solids(Collider self)
        {
            GameObject root = Root(self);
            return Live().FindAll(k => !k.isTrigger && Root(k) != root && Meet(self, k));
        }

        static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            const float e = 1e-4f;
            return amin.x < bmax.x - e && amax.x > bmin.x + e && amin.y < bmax.y - e && amax.y > bmin.y + e && amin.z < bmax.z - e && amax.z > bmin.z + e;
        }

        internal static List<Collider> Overlaps(Collider self, Vector3 offset)
        {
            Vector3 min, max;
            self.Bounds(out min, out max);
            return Solids(self).FindAll(k =>
            {
                Vector3 kmin, kmax;
                k.Bounds(out kmin, out kmax);
                return Overlap(min + offset, max + offset, kmin, kmax);
            });
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider k in Live())
            {
                if ((layerMask & 1 << k.gameObject.layer) == 0) continue;
                Vector3 c, h; Quaternion r;
                k.Box(out c, out h, out r);
                Quaternion inv = Quaternion.Inverse(r);
                Vector3 o = inv * (origin - c), d = inv * dir;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                    if (Math.Abs(di) < 1e-9f) { if (oi < -hi || oi > hi) miss = true; continue; }
                    float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near <= 1e-4f || near > maxDistance || near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = k, distance = near, point = origin + dir * near };
            }
            return hitInfo.collider != null;
        }

        // Falling rigidbodies stop on the solid colliders they meet (OnCollisionEnter on first contact); triggers send
        // OnTriggerEnter on the first frame they overlap a moving collider and OnTriggerStay every frame.
        internal static void Step()
        {
            var touching = new HashSet<string>();
            foreach (Rigidbody rb in Engine.All<Rigidbody>())
            {
                // Unlike Unity, where a non-kinematic body with gravity off still moves at its
                // velocity, such a body never moves here.
                if (rb.isKinematic || !rb.useGravity) continue;
                rb.velocity = rb.velocity + gravity * Engine.FrameTime;
                Vector3 move = rb.velocity * Engine.FrameTime;
                List<Collider> owns = Live().FindAll(k => !k.isTrigger && k.attachedRigidbody == rb);
                var before = new List<Collider>();
                foreach (Collider own in owns) before.AddRange(Overlaps(own, Vector3.zero));
                rb.transform.position = rb.transform.position + move;
                foreach (Collider own in owns)
                    foreach (Collider other in Overlaps(own, Vector3.zero).FindAll(k => !before.Contains(k)))
                    {
                        // Contact zeroes the velocity and undoes the step, with no bounce or
                        // friction as Unity's solver would apply.
                        if (rb.velocity != Vector3.zero) { rb.transform.position = rb.transform.position - move; rb.velocity = Vector3.zero; }
                        string key = own.GetHashCode() + ":" + other.GetHashCode();
                        touching.Add(key);
                        if (contacts.Contains(key)) continue;
                        Engine.SendAll(rb.gameObject, "OnCollisionEnter", new Collision { collider = other });
                        Engine.SendAll(other.gameObject, "OnCollisionEnter", new Collision { collider = own });
                    }
            }
            List<Collider> live = Live();
            foreach (Collider trigger in live.FindAll(k => k.isTrigger))
                foreach (Collider mover in live.FindAll(k => k is CharacterController || k.attachedRigidbody != null))
                {
                    if (mover == trigger || Root(mover) == Root(trigger) || !Meet(mover, trigger) || !trigger.Live || !mover.Live) continue;
                    Vector3 amin, amax, bmin, bmax;
                    trigger.Bounds(out amin, out amax);
                    mover.Bounds(out bmin, out bmax);
                    if (!Overlap(amin, amax, bmin, bmax)) continue;
                    string key = trigger.GetHashCode() + "/" + mover.GetHashCode();
                    touching.Add(key);
                    if (!contacts.Contains(key)) Both(trigger, mover, "OnTriggerEnter");
                    Both(trigger, mover, "OnTriggerStay");
                }
            // Only Enter and Stay messages exist here: unlike Unity, no OnTriggerExit,
            // OnCollisionStay or OnCollisionExit is ever sent.
            contacts = touching;
        }

        static void Both(Collider trigger, Collider mover, string message)
        {
            Engine.SendAll(trigger.gameObject, message, mover);
            Engine.SendAll(mover.gameObject, message, trigger);
            Rigidbody rb = mover.attachedRigidbody;
            if (rb != null && rb.gameObject != mover.gameObject) Engine.SendAll(rb.gameObject, message, trigger);
        }
    }
}
