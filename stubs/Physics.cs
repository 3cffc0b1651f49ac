// Unity engine stand-in (not Unity): colliders and physics queries over their axis-aligned bounds, as Unity's
// were for unrotated boxes and spheres.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        /// <summary>
        /// The size is not multiplied by the transform's scale here, whereas Unity's world bounds
        /// grow with the object's scale.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        /// <summary>
        /// The radius is not scaled here, whereas Unity scales it by the largest component of the
        /// object's scale.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.one * (radius * 2)); } }
    }

    public static class Physics
    {
        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Engine.Colliders().Where(c => InMask(c, layerMask) && Distance(c.bounds, position) <= radius).ToArray();
        }

        static float Distance(Bounds b, Vector3 p)
        {
            float dx = Math.Max(Math.Max(b.min.x - p.x, p.x - b.max.x), 0);
            float dy = Math.Max(Math.Max(b.min.y - p.y, p.y - b.max.y), 0);
            float dz = Math.Max(Math.Max(b.min.z - p.z, p.z - b.max.z), 0);
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        // The nearest collider that the segment enters; one that holds the start point is not hit, as in Unity.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            var d = end - start;
            float best = float.MaxValue;
            foreach (var c in Engine.Colliders().Where(c => InMask(c, layerMask)))
            {
                var b = c.bounds;
                float enter = 0, exit = 1;
                if (!Slab(start.x, d.x, b.min.x, b.max.x, ref enter, ref exit)
                    || !Slab(start.y, d.y, b.min.y, b.max.y, ref enter, ref exit)
                    || !Slab(start.z, d.z, b.min.z, b.max.z, ref enter, ref exit)
                    || !Entered(start, b) || enter >= best) continue;
                best = enter;
                hitInfo.collider = c;
                hitInfo.point = start + d * enter;
                hitInfo.distance = d.magnitude * enter;
            }
            return hitInfo.collider != null;
        }

        static bool Entered(Vector3 p, Bounds b)
        {
            return !(p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && p.z >= b.min.z && p.z <= b.max.z);
        }

        static bool Slab(float s, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
            float t1 = (min - s) / d, t2 = (max - s) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
