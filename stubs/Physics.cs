// Stand-in for Unity's physics, plain: colliders are world axis-aligned boxes, raycasts test them,
// rigidbodies take forces and gravity and stop on top of what is under them. No solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { public PhysicMaterial(string name = "") { this.name = name; } }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;
        internal abstract Vector3 HalfSize { get; }
        internal virtual Vector3 Center => transform.position;
        internal Vector3 Min => Center - HalfSize;
        internal Vector3 Max => Center + HalfSize;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { var s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal override Vector3 Center => transform.TransformPoint(center);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        /// <summary>
        /// The capsule is always upright and is treated as its bounding box, so a ray or body near
        /// its corners hits here where it would miss Unity's rounded ends, and Unity's direction
        /// setting has no counterpart.
        /// </summary>
        internal override Vector3 HalfSize { get { var s = transform.lossyScale; return new Vector3(radius * Math.Abs(s.x), height / 2 * Math.Abs(s.y), radius * Math.Abs(s.z)); } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int IgnoreRaycastLayer = 2;

        /// <summary>Slab test; a ray that starts inside a box does not hit it.</summary>
        static bool Hit(Collider c, Vector3 o, Vector3 d, float max, out RaycastHit hit)
        {
            hit = default;
            Vector3 lo = c.Min, hi = c.Max;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z };
            float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < los[i] || os[i] > his[i]) return false; continue; }
                float t1 = (los[i] - os[i]) / ds[i], t2 = (his[i] - os[i]) / ds[i];
                float s = -Math.Sign(ds[i]);
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tin) { tin = t1; axis = i; sign = s; }
                tout = Math.Min(tout, t2);
            }
            if (tin > tout || tin < 0 || tin > max) return false;
            var n = new float[3]; n[axis] = sign;
            hit = new RaycastHit { point = o + d * tin, distance = tin, normal = new Vector3(n[0], n[1], n[2]), collider = c };
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) =>
            Cast(ray.origin, ray.direction, maxDistance, ~(1 << IgnoreRaycastLayer)).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = Cast(origin, direction.normalized, maxDistance, layerMask).OrderBy(h => h.distance).ToList();
            hitInfo = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        static IEnumerable<RaycastHit> Cast(Vector3 o, Vector3 d, float max, int mask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if ((mask & (1 << c.gameObject.layer)) != 0 && Hit(c, o, d, max, out var h)) yield return h;
        }

        internal static float TopUnder(Collider body, Vector3 oldBottom, Vector3 newBottom)
        {
            float best = float.NegativeInfinity;
            Vector3 half = body.HalfSize;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (c.isTrigger || c.gameObject == body.gameObject) continue;
                Vector3 lo = c.Min, hi = c.Max;
                bool over = newBottom.x + half.x > lo.x && newBottom.x - half.x < hi.x && newBottom.z + half.z > lo.z && newBottom.z - half.z < hi.z;
                if (over && oldBottom.y >= hi.y - 0.05f && newBottom.y < hi.y) best = Math.Max(best, hi.y);
            }
            return best;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        Vector3 _force;

        public void AddForce(Vector3 force) => _force += force;

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // The position is ignored, so no torque results, and Acceleration and VelocityChange
            // are treated like Force, divided by mass and applied over the next step. In Unity,
            // Acceleration ignores mass, VelocityChange is an instant change that ignores mass,
            // and an off-centre force also adds torque.
            if (mode == ForceMode.Impulse) velocity += force / mass; else _force += force;
        }

        /// <summary>After each fixed step: forces, gravity, motion, and stopping on top of what is under.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in FindObjectsOfType<Rigidbody>())
            {
                rb.velocity += rb._force / rb.mass * dt;
                rb._force = Vector3.zero;
                if (rb.useGravity) rb.velocity += Physics.gravity * dt;
                Vector3 old = rb.transform.position, next = old + rb.velocity * dt;
                var own = rb.GetComponent<Collider>();
                if (own != null && rb.velocity.y <= 0)
                {
                    float h = own.HalfSize.y, top = Physics.TopUnder(own, old - new Vector3(0, h, 0), next - new Vector3(0, h, 0));
                    if (!float.IsNegativeInfinity(top)) { next.y = top + h; rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z); }
                }
                rb.transform.position = next;
            }
        }
    }
}
