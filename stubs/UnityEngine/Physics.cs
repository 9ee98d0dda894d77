// Stand-in for UnityEngine's physics (Unity is not available here): Rigidbody keeps its velocity and
// moves its object by it each fixed step; colliders and contacts are plain data (the driver delivers
// OnTriggerEnter/OnCollisionEnter through Engine.Trigger/Collide); Raycast and Linecast hit nothing.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }

        internal static void Step()
        {
            float dt = (float)Engine.FixedStep;
            foreach (Component c in Engine.components.ToArray())
                if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic && !rb.sleeping && rb.owner.activeInHierarchy)
                {
                    Transform t = rb.transform;
                    // Velocity is never changed here: gravity is not added even with useGravity
                    // set, and bodies pass through each other, unlike Unity, which applies both
                    // each step.
                    t.position = t.position + rb.velocity * dt;
                    Vector3 w = rb.angularVelocity;
                    if (!rb.freezeRotation && w.sqrMagnitude > 0)
                        t.rotation = Quaternion.AngleAxisRad(w.magnitude * dt, w) * t.rotation;
                }
        }
    }

    public class Rigidbody : Component
    {
        Vector3 v, w;
        [NonSerialized] internal bool sleeping;
        const float mass = 1;

        public Vector3 velocity { get => v; set { v = value; sleeping = false; } }
        public Vector3 angularVelocity { get => w; set { w = value; sleeping = false; } }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation => transform.rotation;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            float dt = (float)Engine.FixedStep;
            switch (mode)
            {
                // Velocity changes at once and a kinematic body is affected too, unlike Unity,
                // which applies the force during the next physics step and ignores it on a
                // kinematic body.
                case ForceMode.Force: velocity = v + force * (dt / mass); break;
                case ForceMode.Acceleration: velocity = v + force * dt; break;
                case ForceMode.Impulse: velocity = v + force / mass; break;
                default: velocity = v + force; break;
            }
        }
        public void MovePosition(Vector3 position) => transform.position = position;
        public void Sleep() { v = w = Vector3.zero; sleeping = true; }
        public bool IsSleeping() => sleeping;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    Rigidbody rb = t.owner.GetComponent<Rigidbody>();
                    if (rb) return rb;
                }
                return null;
            }
        }
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public class Collision
    {
        internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint contact)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { contact };
        }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
        {
            this.point = point; this.normal = normal; this.thisCollider = thisCollider; this.otherCollider = otherCollider;
        }
        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
    }
}
