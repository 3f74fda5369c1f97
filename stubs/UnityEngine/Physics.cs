// Stand-in for the Unity engine's physics: box colliders as world boxes at their transform's position
// (rotation ignored), ray and sphere casts against them, and enter messages when two colliders start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract Vector3 Min(float grow);
        internal abstract Vector3 Max(float grow);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Min(float grow) { return transform.position - size / 2 - Vector3.one * grow; }
        internal override Vector3 Max(float grow) { return transform.position + size / 2 + Vector3.one * grow; }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray, 0, maxDistance, layerMask, out hitInfo);
        }

        // The swept sphere is taken as the ray against each box grown by the radius. As in the engine, a cast
        // ignores the colliders that it starts in.
        public static bool SphereCast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Cast(ray, radius, maxDistance, layerMask, out hit);
        }

        static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float near = 0, far = maxDistance;
                // Growing the box by the radius on every axis keeps its square corners. Near an
                // edge or corner of a box, this sphere cast can therefore hit where Unity's true
                // swept sphere passes by.
                Vector3 min = c.Min(radius), max = c.Max(radius);
                if (Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
                    && Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
                    && Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)
                    && near > 0 && near < hitInfo.distance)
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-8f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        static List<Collider> Colliders()
        {
            return Engine.ActiveComponents().OfType<Collider>().Where(c => c.enabled).ToList();
        }

        // Sends OnTriggerEnter (when either is a trigger) or OnCollisionEnter to both objects of each pair
        // of colliders that started to overlap since the last frame.
        internal static void Step()
        {
            List<Collider> colliders = Colliders();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Vector3 aMin = a.Min(0), aMax = a.Max(0), bMin = b.Min(0), bMax = b.Max(0);
                    if (a.gameObject == b.gameObject || aMin.x > bMax.x || bMin.x > aMax.x || aMin.y > bMax.y
                        || bMin.y > aMax.y || aMin.z > bMax.z || bMin.z > aMax.z)
                        continue;
                    Tuple<Collider, Collider> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (touching.Contains(pair))
                        continue;
                    // Unity sends these messages only when one of the pair has a Rigidbody. This
                    // stub needs none, and sends them for any two overlapping enabled colliders on
                    // different objects.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
                    }
                }
            touching = now;
        }

        internal static void Clear() { touching.Clear(); }
    }
}
