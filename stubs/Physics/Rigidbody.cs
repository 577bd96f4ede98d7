// Stands in for Unity's physics components (UnityEngine): Rigidbody, ForceMode, colliders, PhysicMaterial, Collision.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    /// <summary>A body moved by Physics.Simulate when it carries a SphereCollider and is not kinematic.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool useGravity = true, isKinematic;
        internal Vector3 accel;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>Force and Acceleration act over the next step; Impulse and VelocityChange change velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            float k = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1 / mass : 1;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                accel += force * k;
            }
            else
            {
                velocity += force * k;
            }
        }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    /// <summary>A collider shape; without its own it never touches anything.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public PhysicMaterial sharedMaterial;

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        /// <summary>How deep a sphere (world centre c, radius r) reaches in (negative: the gap), and the outward normal.</summary>
        internal virtual float Depth(Vector3 c, float r, out Vector3 n)
        {
            n = Vector3.zero;
            return float.NegativeInfinity;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override float Depth(Vector3 c, float r, out Vector3 n)
        {
            Vector3 d = c - WorldCenter;
            float dist = d.magnitude;
            n = dist > 1e-6f ? d / dist : Vector3.up;
            return r + WorldRadius - dist;
        }
    }

    /// <summary>An axis-aligned box: the transform's rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override float Depth(Vector3 c, float r, out Vector3 n)
        {
            Vector3 s = transform.lossyScale;
            Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            Vector3 p = c - transform.TransformPoint(center);
            Vector3 d = p - new Vector3(Math.Clamp(p.x, -h.x, h.x), Math.Clamp(p.y, -h.y, h.y), Math.Clamp(p.z, -h.z, h.z));
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                n = d / dist;
                return r - dist;
            }
            // The centre is inside: leave by the nearest face.
            Vector3 g = h - new Vector3(Math.Abs(p.x), Math.Abs(p.y), Math.Abs(p.z));
            float m = Math.Min(g.x, Math.Min(g.y, g.z));
            n = m == g.x ? new Vector3(p.x < 0 ? -1 : 1, 0, 0) : m == g.y ? new Vector3(0, p.y < 0 ? -1 : 1, 0) : new Vector3(0, 0, p.z < 0 ? -1 : 1);
            return r + m;
        }
    }

    /// <summary>What OnCollisionEnter gets: the other side of the contact.</summary>
    public class Collision
    {
        internal Collision(Collider other, Vector3 relative)
        {
            collider = other;
            rigidbody = other.attachedRigidbody;
            relativeVelocity = relative;
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public Vector3 relativeVelocity { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }
}
