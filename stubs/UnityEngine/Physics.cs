// Stand-in for the Unity engine's physics: ray casts against enabled box, sphere and capsule
// colliders (layer masks, nearest first, triggers hit), rigidbodies that fall and take forces,
// and the trigger and collision messages of a moving rigidbody's collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size / 2;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
    }

    public class Collision
    {
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The shape in its own space: local points that the collider holds.</summary>
        internal abstract Bounds LocalBounds { get; }
        /// <summary>A hit of the local-space ray, as the distance along it, or -1.</summary>
        internal abstract float LocalRaycast(Vector3 o, Vector3 d);

        public Bounds bounds
        {
            get
            {
                Bounds l = LocalBounds;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = l.center + Vector3.Scale(l.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(c);
                    min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                    max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 far = transform.InverseTransformPoint(ray.origin + ray.direction);
            Vector3 d = far - o;
            float t = LocalRaycast(o, d);
            if (t < 0) return false;
            Vector3 p = transform.TransformPoint(o + d * t);
            float dist = Vector3.Distance(ray.origin, p);
            if (dist > maxDistance) return false;
            hit = new RaycastHit { point = p, distance = dist, collider = this };
            return true;
        }

        /// <summary>A ray that starts inside a shape does not hit it, as in the engine.</summary>
        internal static float Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z) return -1;
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return -1; continue; }
                float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                if (a > b) { float x = a; a = b; b = x; }
                tmin = Math.Max(tmin, a); tmax = Math.Min(tmax, b);
                if (tmin > tmax) return -1;
            }
            return tmin;
        }

        internal static float Sphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float a = Vector3.Dot(d, d), b = Vector3.Dot(m, d), k = Vector3.Dot(m, m) - r * r;
            if (k <= 0) return -1;
            float disc = b * b - a * k;
            if (b > 0 || disc < 0) return -1;
            return (-b - (float)Math.Sqrt(disc)) / a;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
        internal override float LocalRaycast(Vector3 o, Vector3 d) => Slab(o, d, center - size / 2, center + size / 2);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * radius * 2);
        internal override float LocalRaycast(Vector3 o, Vector3 d) => Sphere(o, d, center, radius);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>The axis: 0 X, 1 Y, 2 Z.</summary>
        public int direction = 1;
        internal override Bounds LocalBounds
        {
            get
            {
                Vector3 s = Vector3.one * radius * 2;
                s[direction] = Math.Max(height, radius * 2);
                return new Bounds(center, s);
            }
        }
        internal override float LocalRaycast(Vector3 o, Vector3 d)
        {
            Vector3 axis = Vector3.zero;
            axis[direction] = Math.Max(0, height / 2 - radius);
            Vector3 rel = o - center, along = Vector3.zero;
            along[direction] = Mathf.Clamp(rel[direction], -axis[direction], axis[direction]);
            if ((rel - along).magnitude < radius) return -1;
            float best = -1;
            foreach (float t in new[] { Sphere(o, d, center + axis, radius), Sphere(o, d, center - axis, radius), Cylinder(o - center, d, axis) })
                if (t >= 0 && (best < 0 || t < best)) best = t;
            return best;
        }
        float Cylinder(Vector3 o, Vector3 d, Vector3 axis)
        {
            int a = direction, b = (direction + 1) % 3, c = (direction + 2) % 3;
            float qa = d[b] * d[b] + d[c] * d[c], qb = o[b] * d[b] + o[c] * d[c], qc = o[b] * o[b] + o[c] * o[c] - radius * radius;
            if (qa < 1e-12f) return -1;
            float disc = qb * qb - qa * qc;
            if (disc < 0) return -1;
            float t = (-qb - (float)Math.Sqrt(disc)) / qa;
            if (t < 0) return -1;
            float h = o[a] + d[a] * t;
            return Math.Abs(h) <= axis[a] ? t : -1;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1, drag;
        public bool freezeRotation;
        Vector3 force;
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();
        internal Vector3 lastPosition;
        internal bool placed;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// Unity's MovePosition moves the body during the next physics step, while this stub sets
        /// the transform at once.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // ForceMode.VelocityChange has no branch here, so it changes nothing; Unity adds it to
            // the velocity with no division by mass.
            if (mode == ForceMode.Force) force += f / mass;
            else if (mode == ForceMode.Acceleration) force += f;
            else if (mode == ForceMode.Impulse) velocity += f / mass;
        }
        /// <summary>
        /// The mode is ignored and the velocity changes at once by torque over mass; in Unity,
        /// Force mode acts over time.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += t / mass; }

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = Vector3.zero; return; }
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += force * dt;
            velocity *= Math.Max(0, 1 - drag * dt);
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Colliders() => Engine.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            // Sorted nearest first here, whereas Unity gives RaycastAll results in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(new Ray(origin, direction), out hit);

        /// <summary>One fixed step: bodies move, and each collider of a moved body that comes to
        /// overlap another, or passed through it, sends OnTriggerEnter or OnCollisionEnter to both;
        /// a falling body stops on a solid one, and rests there; a body's parts within one
        /// hierarchy do not meet.</summary>
        internal static void Simulate(float dt)
        {
            Collider[] all = Colliders().ToArray();
            foreach (Rigidbody rb in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray())
            {
                if (!rb.placed) { rb.placed = true; rb.lastPosition = rb.position; }
                Vector3 from = rb.lastPosition;
                rb.Integrate(dt);
                Vector3 to = rb.position;
                rb.lastPosition = to;
                if (rb.isKinematic && from == to) continue;
                Collider[] own = rb.GetComponentsInChildren<Collider>().Where(c => c.enabled).ToArray();
                var now = new HashSet<Collider>();
                foreach (Collider mine in own)
                {
                    Bounds b = mine.bounds;
                    Vector3 move = to - from;
                    foreach (Collider other in all)
                    {
                        if (own.Contains(other) || other.transform.root == mine.transform.root) continue;
                        bool hit = b.Intersects(other.bounds);
                        if (!hit && move.magnitude > 1e-4f)
                            hit = other.Raycast(new Ray(b.center - move, move), out RaycastHit _, move.magnitude);
                        if (!hit) continue;
                        now.Add(other);
                        bool solid = !mine.isTrigger && !other.isTrigger;
                        if (solid && !rb.isKinematic) { rb.position = from; rb.velocity = Vector3.zero; rb.lastPosition = from; }
                        if (rb.touching.Contains(other)) continue;
                        // Only the Enter messages are sent; Unity also sends Stay and Exit
                        // messages.
                        if (!solid)
                        {
                            Send(rb.gameObject, "OnTriggerEnter", other);
                            Send(other.gameObject, "OnTriggerEnter", mine);
                        }
                        else
                        {
                            Send(rb.gameObject, "OnCollisionEnter", new Collision { collider = other });
                            Send(other.gameObject, "OnCollisionEnter", new Collision { collider = mine });
                        }
                    }
                }
                rb.touching.Clear();
                rb.touching.UnionWith(now);
            }
        }

        static void Send(GameObject go, string message, object arg)
        {
            // Disabled behaviours get nothing here, whereas Unity also sends trigger and collision
            // messages to disabled MonoBehaviours.
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) if (m.enabled) m.Call(message, arg);
        }
    }
}
