// Stand-in for Unity's engine (UnityEngine), not Unity itself: plain physics. Every collider stands as
// a sphere around its world centre; rigidbodies move by their velocity and spin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        internal Vector3 Centre => transform.position + transform.rotation * Offset;
        internal abstract Vector3 Offset { get; }
        internal abstract float Radius { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 Offset => center;
        /// <summary>
        /// The box counts as a sphere of half its largest side, so size (1, 2, 4) gives radius 2;
        /// Unity tests the real box.
        /// </summary>
        internal override float Radius => Math.Max(size.x, Math.Max(size.y, size.z)) / 2f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Offset => center;
        internal override float Radius => radius;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Offset => center;
        internal override float Radius => Math.Max(radius, height / 2f);
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// The velocity changes at once; Unity applies the force at its next physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * (Engine.frameTime / mass);

        /// <summary>
        /// The torque is divided by mass here, where Unity divides it by the inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque) => angularVelocity += torque * (Engine.frameTime / mass);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    public static class Physics
    {
        internal static bool Active(Collider c)
            => !c.destroyed && c.enabled && !c.gameObject.prefab && c.gameObject.activeInHierarchy;

        static IEnumerable<Collider> Colliders()
            => Engine.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(Active);

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        static bool HasBody(Transform t) => t != null && (t.GetComponent<Rigidbody>() != null || HasBody(t.parent));

        /// <summary>One physics step: bodies move, then contacts that start or end send their messages.</summary>
        internal static void Step(List<Collider> colliders, List<Rigidbody> bodies)
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody body in bodies)
            {
                body.transform.position += body.velocity * dt;
                if (body.constraints != RigidbodyConstraints.FreezeRotation)
                {
                    Vector3 spin = body.angularVelocity * (dt * 180f / (float)Math.PI);
                    body.transform.rotation = Quaternion.Euler(spin.x, spin.y, spin.z) * body.transform.rotation;
                }
            }
            List<Collider> active = colliders.Where(Active).ToList();
            var touching = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < active.Count; i++)
            {
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider a = active[i], b = active[j];
                    if (Root(a.transform) == Root(b.transform)) continue;
                    if (!HasBody(a.transform) && !HasBody(b.transform)) continue;
                    if (Vector3.Distance(a.Centre, b.Centre) > a.Radius + b.Radius) continue;
                    touching[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = a.id < b.id ? (a, b) : (b, a);
                }
            }
            Engine.Contacts(touching);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
            => Colliders().Where(c => Vector3.Distance(c.Centre, position) <= radius + c.Radius).ToArray();

        /// <summary>
        /// When the origin lies inside a sphere the far crossing is taken, so the ray hits from
        /// within; Unity's Raycast does not detect colliders that contain its origin.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Vector3 oc = origin - c.Centre;
                float b = Vector3.Dot(oc, d);
                float disc = b * b - (Vector3.Dot(oc, oc) - c.Radius * c.Radius);
                if (disc < 0f) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f) t = -b + (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance || t >= nearest) continue;
                nearest = t;
                Vector3 point = origin + d * t;
                hitInfo = new RaycastHit { point = point, normal = (point - c.Centre).normalized, collider = c };
            }
            return nearest < float.MaxValue;
        }
    }
}
