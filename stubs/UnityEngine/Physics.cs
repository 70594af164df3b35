// Stand-in for the engine's physics: colliders as world boxes, ray and sphere casts, triggers,
// and a Rigidbody whose forces change its velocity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        private Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 p)
        {
            return Mathf.Abs(p.x - center.x) <= extents.x && Mathf.Abs(p.y - center.y) <= extents.y && Mathf.Abs(p.z - center.z) <= extents.z;
        }

        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }

        /// <summary>Distance along the ray to this box (slab test), or -1 when missed.</summary>
        internal float Intersect(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class Collider : Component
    {
        internal bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public bool isTrigger;

        /// <summary>The world box this collider covers.</summary>
        public virtual Bounds bounds { get { return WorldBox(Vector3.zero, Vector3.one); } }

        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 lo = Vector3.one * float.PositiveInfinity, hi = Vector3.one * float.NegativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
                hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>Distance along the ray to this collider grown by radius, or -1 when missed.</summary>
        internal virtual float Cast(Ray ray, float radius)
        {
            Bounds b = bounds;
            // The sphere is treated as this box grown by the radius on each axis, so near corners
            // it hits where Unity's swept sphere would pass; Unity also casts against the
            // collider's true shape, not a world-aligned box.
            b.extents += Vector3.one * radius;
            return b.Contains(ray.origin) ? -1 : b.Intersect(ray);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return WorldBox(center, size); } }
    }

    /// <summary>
    /// There is no mesh here, so the bounds are the unit box at the transform, unlike Unity, where
    /// the shape comes from the mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            // Unlike Unity, which applies forces during the next physics step using the fixed
            // timestep, velocity changes at once, with a fixed 0.02-second step.
            const float step = 0.02f;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (step / mass); break;
                case ForceMode.Acceleration: velocity += force * step; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public static class Physics
    {
        internal static List<Collider> LiveColliders()
        {
            return EngineHost.objects.Where(g => g && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c && c.enabled).ToList();
        }

        private static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                // Triggers are always skipped, whereas Unity by default lets raycasts hit
                // triggers.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.Cast(ray, radius);
                if (d < 0 || d > maxDistance || d >= best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hit.collider != null;
        }

        /// <summary>
        /// The default mask of -1 includes the Ignore Raycast layer, which Unity's default mask
        /// leaves out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Cast(ray, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Cast(new Ray(origin, direction), 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Cast(ray, radius, out hitInfo, maxDistance, layerMask);
        }
    }
}
