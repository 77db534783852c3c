// Stand-in for Unity's engine: ray queries against the enabled Box, Sphere and Capsule colliders
// of active objects on the mask's layers, and the project's layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layers, numbered as the code writes them in literals.
        static readonly string[] names = {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Planet", "Player", "Enemy", "Bullet", "Wall", "", "", "PlanetOut",
            "Boss", "EnemyBoss", "Wall2", "", "Chainsaw" };

        int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { m_Mask = value }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 center { get; set; }

        public Bounds bounds
        {
            get
            {
                // The result is a cube sized from the length of the scaled extents that ignores
                // rotation, so it is larger than the axis-aligned box Unity returns.
                Vector3 s = transform.lossyScale;
                Vector3 half = LocalExtents();
                Vector3 e = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
                float r = e.magnitude;
                return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
            }
        }

        internal virtual Vector3 LocalExtents() { return Vector3.zero; }

        /// <summary>Distance along the ray to the surface in the collider's local space, or -1.</summary>
        internal virtual float Intersect(Vector3 o, Vector3 d, out Vector3 normal) { normal = Vector3.zero; return -1f; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalExtents() { return size / 2f; }

        internal override float Intersect(Vector3 o, Vector3 d, out Vector3 normal)
        {
            normal = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 half = size / 2f, n = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float oc = Get(o, axis) - Get(center, axis), dc = Get(d, axis), h = Math.Abs(Get(half, axis));
                if (Math.Abs(dc) < 1e-9f) { if (oc < -h || oc > h) return -1f; continue; }
                float t1 = (-h - oc) / dc, t2 = (h - oc) / dc;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin) { tmin = t1; n = Axis(axis, sign); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            if (tmax < 0f) return -1f;
            if (tmin < 0f) { normal = -d; return 0f; }
            normal = n;
            return tmin;
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : (axis == 1 ? v.y : v.z); }
        static Vector3 Axis(int axis, float sign) { return new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f); }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalExtents() { return new Vector3(radius, radius, radius); }

        /// <summary>
        /// The ray is tested in local space, here and for CapsuleCollider, so a non-uniform scale
        /// gives an ellipsoid. Unity instead scales the radius by the largest scale axis.
        /// </summary>
        internal override float Intersect(Vector3 o, Vector3 d, out Vector3 normal)
        {
            return Physics.SphereHit(o, d, center, radius, out normal);
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        /// <summary>
        /// Height always lies on y here, whatever direction is set, unlike Unity's bounds.
        /// </summary>
        internal override Vector3 LocalExtents() { return new Vector3(radius, height / 2f, radius); }

        internal override float Intersect(Vector3 o, Vector3 d, out Vector3 normal)
        {
            Vector3 axis = direction == 0 ? Vector3.right : (direction == 2 ? Vector3.forward : Vector3.up);
            float half = Math.Max(0f, height / 2f - radius);
            Vector3 a = center - axis * half, b = center + axis * half;
            // March the closest point on the segment: test the two end spheres and the cylinder.
            float best = -1f;
            normal = Vector3.zero;
            foreach (Vector3 c in new[] { a, b })
            {
                float t = Physics.SphereHit(o, d, c, radius, out Vector3 n);
                if (t >= 0f && (best < 0f || t < best)) { best = t; normal = n; }
            }
            Vector3 dp = d - axis * Vector3.Dot(d, axis), op = (o - a) - axis * Vector3.Dot(o - a, axis);
            float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(op, dp), qc = Vector3.Dot(op, op) - radius * radius;
            float disc = qb * qb - 4f * qa * qc;
            if (qa > 1e-9f && disc >= 0f)
            {
                float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                if (t < 0f && qc <= 0f) t = 0f;
                float along = Vector3.Dot(o + d * t - a, axis);
                if (t >= 0f && along >= 0f && along <= 2f * half && (best < 0f || t < best))
                {
                    best = t;
                    Vector3 p = o + d * t - a;
                    normal = (p - axis * along).normalized;
                }
            }
            return best;
        }
    }

    public static class Physics
    {
        internal static float SphereHit(Vector3 o, Vector3 d, Vector3 c, float r, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - r * r, a = Vector3.Dot(d, d);
            float disc = b * b - a * cc;
            if (disc < 0f) return -1f;
            float t = (-b - (float)Math.Sqrt(disc)) / a;
            if (t < 0f) { if (cc > 0f) return -1f; t = 0f; }
            normal = (o + d * t - c).normalized;
            return t;
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = ray.direction.normalized;
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (((1 << go.layer) & layerMask) == 0 || !go.activeInHierarchy) continue;
                foreach (Component comp in go.components)
                {
                    if (!(comp is Collider c) || !c.enabled) continue;
                    Transform t = c.transform;
                    Vector3 o = t.InverseTransformPoint(ray.origin);
                    Vector3 d = t.InverseTransformPoint(ray.origin + dir) - o;
                    float len = d.magnitude;
                    if (len < 1e-9f) continue;
                    float tl = c.Intersect(o, d / len, out Vector3 nl);
                    // A ray that starts inside a collider hits it at distance 0, where Unity skips
                    // colliders that contain the origin.
                    if (tl < 0f) continue;
                    Vector3 point = t.TransformPoint(o + d / len * tl);
                    float dist = Vector3.Distance(ray.origin, point);
                    if (dist > maxDistance) continue;
                    Vector3 normal = (t.TransformPoint(o + d / len * tl + nl) - point).normalized;
                    hits.Add(new RaycastHit { point = point, normal = normal, distance = dist, collider = c });
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return Cast(ray, maxDistance, layerMask).Count > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            // Hits are sorted nearest first, where Unity gives no guaranteed order.
            return Cast(ray, maxDistance, layerMask).ToArray();
        }
    }
}
