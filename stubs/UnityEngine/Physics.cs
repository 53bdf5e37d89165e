// Stand-in for the Unity engine: boxes, rigidbodies, triggers, collisions, raycasts and the
// navigation agent, kept plain: bodies move by their velocity, boxes are axis-aligned.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// A plain Collider's bounds here is a zero-size box at the transform position; Unity gives
        /// the world-space extent of the collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// These bounds ignore rotation and do not scale the center; Unity's BoxCollider bounds
        /// enclose the rotated box and scale the center too.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale)); } }
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7f;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return v / mass * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Torque goes through the same mass-based change as force and is clamped at once,
            // whereas Unity scales torque by the inertia tensor.
            if (!isKinematic) angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(torque, mode), maxAngularVelocity);
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }
        /// <summary>Pushes away from the point (lowered by upwardsModifier), fading to nothing at radius.</summary>
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = transform.position - from;
            float dist = Vector3.Distance(transform.position, explosionPosition);
            if (radius > 0 && dist > radius) return;
            float scale = radius > 0 ? 1f - dist / radius : 1f;
            AddForce(dir.normalized * force * scale, mode);
        }
    }

    public partial class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public partial struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static partial class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider, bool)> touching = new HashSet<(Collider, Collider, bool)>();

        static Collider[] Live()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
        }

        /// <summary>One step: bodies move, then overlapping boxes raise trigger / collision messages on both sides.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                // Bodies move through each other and constraints is never read, so frozen axes
                // still move; Unity resolves contacts and applies the frozen axes.
                rb.transform.position += rb.velocity * dt;
                if (rb.angularVelocity != Vector3.zero)
                    rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
            }
            var cols = Live();
            var now = new HashSet<(Collider, Collider, bool)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !a.attachedRigidbody && !b.attachedRigidbody) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b, a.isTrigger || b.isTrigger));
                }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToArray())
            {
                touching.Remove(p);
                // Only trigger pairs get an exit message; no OnCollisionExit or Stay messages are
                // ever sent, unlike Unity.
                if (p.Item3 && p.Item1 && p.Item2) Both(p.Item1, p.Item2, "OnTriggerExit");
            }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToArray())
            {
                if (!p.Item1 || !p.Item2) continue;
                touching.Add(p);
                if (p.Item3) Both(p.Item1, p.Item2, "OnTriggerEnter");
                else
                {
                    Engine.Send(p.Item1.gameObject, "OnCollisionEnter", new object[] { new Collision { collider = p.Item2 } });
                    if (p.Item2) Engine.Send(p.Item2.gameObject, "OnCollisionEnter", new object[] { new Collision { collider = p.Item1 } });
                }
            }
        }

        static void Both(Collider a, Collider b, string message)
        {
            Engine.Send(a.gameObject, message, new object[] { b });
            if (a && b) Engine.Send(b.gameObject, message, new object[] { a });
        }

        /// <summary>The nearest box the ray enters within maxDistance; a box it starts inside is skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            foreach (var c in Live())
            {
                var bounds = c.bounds;
                if (bounds.Contains(ray.origin)) continue;
                float? t = Enter(ray, bounds);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { collider = c, distance = t.Value, point = ray.GetPoint(t.Value) };
                }
            }
            return hitInfo.collider != null;
        }

        static float? Enter(Ray r, Bounds b)
        {
            float tmin = 0f, tmax = float.MaxValue;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return null; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward the destination at speed until within stoppingDistance.</summary>
    public partial class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool hasPath { get; private set; }
        public Vector3 destination { get; set; }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            // Always reports success; Unity returns false when the destination cannot be
            // requested.
            return true;
        }

        internal override void EngineUpdate()
        {
            if (!hasPath || isStopped || remainingDistance <= stoppingDistance) return;
            // The agent moves in a straight line with no navmesh, obstacles or acceleration, and
            // hasPath stays true after arrival.
            var next = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (Vector3.Distance(next, destination) < stoppingDistance)
                next = destination + (transform.position - destination).normalized * stoppingDistance;
            transform.position = next;
        }
    }
}
