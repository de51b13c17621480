// Stand-in for the Unity engine (version 4 API): a plain physics, one step a frame after
// FixedUpdate. Bodies fall and follow their forces, boxes report their first contact, the ground
// stops what meets it; there is no bounce, friction or stacking. Not the game, and not the
// engine's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only Force exists here; Unity's ForceMode also has Acceleration, Impulse and VelocityChange.
    /// </summary>
    public enum ForceMode { Force }

    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Only the position freezes exist here, with Unity's values; Unity also has rotation
        /// freezes and combined ones, and this stub never limits rotation.
        /// </summary>
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public float maxAngularVelocity = 7;
        public int solverIterationCount = 6;
        internal Vector3 force, torque;

        public void AddRelativeForce(Vector3 force) => this.force += transform.rotation * force;
        public void AddTorque(Vector3 torque) => this.torque += torque;
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
        public void AddRelativeTorque(Vector3 torque) => AddTorque(transform.rotation * torque);

        /// <summary>Pushes away from the point, weaker with distance and nothing beyond the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) =>
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0, ForceMode.Force);
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) =>
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = away.magnitude;
            // A radius of 0 gives no force here, while Unity applies the full force at any
            // distance when the radius is 0.
            if (distance > explosionRadius) return;
            Vector3 direction = distance < 1e-4f ? Vector3.up : away / distance;
            force += direction * explosionForce * (1 - distance / explosionRadius);
        }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    /// <summary>Its angle swings toward the spring's target while useSpring is on (faster with a stiffer spring), else back toward 0.</summary>
    public class HingeJoint : Component
    {
        public JointSpring spring;
        public bool useSpring;
        public float angle { get; internal set; }

        /// <summary>
        /// Unity measures the hinge angle from the joint's bodies; here the angle is only eased
        /// toward the spring target or toward 0, and it turns nothing.
        /// </summary>
        internal void Step(float dt) => angle = useSpring
            ? Mathf.MoveTowards(angle, spring.targetPosition, spring.spring * 0.1f * dt)
            : Mathf.MoveTowards(angle, 0, 90 * dt);
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal virtual (Vector3 min, Vector3 max) Box()
        {
            Vector3 p = transform.position, half = Abs(transform.lossyScale) / 2;
            return (p - half, p + half);
        }
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    /// <summary>A box of the object's size, from its position and lossyScale, turned with the axes.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
        internal override (Vector3 min, Vector3 max) Box()
        {
            // The box stays axis-aligned whatever the rotation, where Unity's box collider turns
            // with its transform.
            Vector3 p = transform.TransformPoint(center), half = Collider.Abs(Vector3.Scale(transform.lossyScale, size)) / 2;
            return (p - half, p + half);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => touching.Clear();

        static bool Solid(Collider c) => c && c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy;

        internal static void Step(List<GameObject> scene)
        {
            float dt = Time.fixedDeltaTime;
            var active = scene.Where(g => g.activeInHierarchy).ToList();
            foreach (var joint in active.SelectMany(g => g.components.OfType<HingeJoint>())) joint.Step(dt);
            var bodies = active.SelectMany(g => g.components.OfType<Rigidbody>()).ToList();
            var moved = new List<(Rigidbody body, Vector3 v)>();
            foreach (var rb in bodies)
            {
                var constant = rb.GetComponent<ConstantForce>();
                if (constant && constant.enabled) rb.force += constant.force;
                if (!rb.isKinematic)
                {
                    // Gravity applies to every non-kinematic body because there is no useGravity
                    // switch here, unlike Unity's Rigidbody.
                    rb.velocity += rb.force / rb.mass * dt + gravity * dt;
                    // Torque is divided by mass rather than by an inertia tensor as in Unity, and
                    // no angular drag is applied, where Unity's default is 0.05.
                    rb.angularVelocity += rb.torque / rb.mass * dt;
                    if (rb.angularVelocity.magnitude > rb.maxAngularVelocity) rb.angularVelocity = rb.angularVelocity.normalized * rb.maxAngularVelocity;
                    var c = rb.constraints;
                    rb.velocity = new Vector3((c & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : rb.velocity.x,
                        (c & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : rb.velocity.y, (c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : rb.velocity.z);
                    moved.Add((rb, rb.velocity));
                    rb.transform.position += rb.velocity * dt;
                    float turn = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                    if (turn > 0) rb.transform.rotation = (AngleAxis(turn, rb.angularVelocity.normalized) * rb.transform.rotation).normalized;
                }
                rb.force = rb.torque = Vector3.zero;
            }
            var colliders = active.SelectMany(g => g.components.OfType<Collider>()).Where(Solid).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var contacts = new List<(Collider a, Collider b)>();
            foreach (var (rb, _) in moved)
            {
                var own = rb.GetComponent<Collider>();
                if (!Solid(own)) continue;
                foreach (var other in colliders)
                {
                    if (other == own || !Overlap(own.Box(), other.Box())) continue;
                    var key = Key(own, other);
                    if (!now.Add(key)) continue;
                    if (!touching.Contains(key)) contacts.Add((own, other));
                    if (!other.rigidbody) Stop(rb, own, other);
                }
            }
            // Resting pairs of which neither moved stay in contact.
            foreach (var key in touching)
                if (Solid(key.Item1) && Solid(key.Item2) && Overlap(key.Item1.Box(), key.Item2.Box())) now.Add(key);
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in contacts)
            {
                Vector3 va = Velocity(a, moved), vb = Velocity(b, moved);
                // Only OnCollisionEnter is sent; Unity's OnCollisionStay, OnCollisionExit and
                // trigger messages never come from this stub.
                Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, rigidbody = b.rigidbody, relativeVelocity = va - vb }, true, false);
                Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, rigidbody = a.rigidbody, relativeVelocity = vb - va }, true, false);
            }
        }

        /// <summary>A body's velocity in this step, before the ground stopped it.</summary>
        static Vector3 Velocity(Collider c, List<(Rigidbody body, Vector3 v)> moved) =>
            !c.rigidbody ? Vector3.zero : moved.FirstOrDefault(m => m.body == c.rigidbody) is var m && m.body ? m.v : c.rigidbody.velocity;

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);

        /// <summary>A body that meets a collider with no Rigidbody stops there, pushed out along the shallowest axis.</summary>
        static void Stop(Rigidbody rb, Collider own, Collider ground)
        {
            var (a0, a1) = own.Box();
            var (b0, b1) = ground.Box();
            float[] push = { b1.x - a0.x, b0.x - a1.x, b1.y - a0.y, b0.y - a1.y, b1.z - a0.z, b0.z - a1.z };
            int best = Enumerable.Range(0, 6).OrderBy(i => Math.Abs(push[i])).First();
            Vector3 shift = best < 2 ? new Vector3(push[best], 0, 0) : best < 4 ? new Vector3(0, push[best], 0) : new Vector3(0, 0, push[best]);
            rb.transform.position += shift;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }

        static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            float half = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;

        /// <summary>The nearest enabled, non-trigger collider on the ray within the distance, leaving out one the ray starts inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0) return false;
            float best = distance;
            bool found = false;
            // Trigger colliders are skipped here, while Unity 4 raycasts hit triggers by default.
            foreach (var c in Engine.SceneObjects().Where(g => g.activeInHierarchy && g.layer != 2).SelectMany(g => g.components.OfType<Collider>()).Where(Solid))
            {
                var (min, max) = c.Box();
                float near = 0, far = float.MaxValue;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z, v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z;
                if (miss || inside || near > best) continue;
                best = near;
                found = true;
                hitInfo = new RaycastHit { point = origin + d * near, collider = c };
            }
            return found;
        }

        /// <summary>Every enabled collider whose box the sphere touches.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).Where(c =>
            {
                var (min, max) = c.Box();
                var nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (nearest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
    }
}
