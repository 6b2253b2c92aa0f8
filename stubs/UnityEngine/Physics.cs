// Part of the Unity stand-in: plain physics. Rigidbodies hold state, forces change velocity only,
// and queries test the enabled colliders' world-space axis-aligned bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps rigidbody state without simulating it: forces only change the stored velocity, and the
    /// queries gather the enabled colliders on active objects in the mask and test their bounds.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layers (set in its settings, not in the scripts)
        // are given the user layers 8 to 31 in the order they are first asked for.
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        int m_Mask;

        public int value { get { return m_Mask; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int layer = s_Names.IndexOf(layerName);
            if (layer >= 0) return layer;
            if (s_Names.Count == 32) return -1;
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        /// <summary>
        /// A fixed value in this stub, unlike Unity, where gravity can also be set.
        /// </summary>
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest collider whose bounds the ray enters within maxDistance; as in Unity, a collider
        // the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Ray ray = new Ray(origin, direction);
            float nearest = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float distance;
                if (b.Contains(origin) || !b.IntersectRay(ray, out distance) || distance > nearest) continue;
                nearest = distance;
                found = true;
                hitInfo.m_Collider = c;
                hitInfo.m_Distance = distance;
                hitInfo.m_Point = ray.GetPoint(distance);
                hitInfo.m_Normal = FaceNormal(b, hitInfo.m_Point);
            }
            return found;
        }

        // The colliders whose bounds come within radius of position.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
                if ((c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
            return found.ToArray();
        }

        // Enabled colliders on active scene objects, in the given layers.
        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        // The outward normal of the box face nearest to a point on its surface.
        internal static Vector3 FaceNormal(Bounds b, Vector3 point)
        {
            Vector3 d = point - b.center, e = b.extents;
            float fx = e.x > 0f ? Math.Abs(d.x) / e.x : 1f;
            float fy = e.y > 0f ? Math.Abs(d.y) / e.y : 1f;
            float fz = e.z > 0f ? Math.Abs(d.z) / e.z : 1f;
            if (fx >= fy && fx >= fz) return new Vector3(d.x < 0f ? -1f : 1f, 0f, 0f);
            if (fy >= fz) return new Vector3(0f, d.y < 0f ? -1f : 1f, 0f);
            return new Vector3(0f, 0f, d.z < 0f ? -1f : 1f);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public RigidbodyInterpolation interpolation { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        // Changes the velocity by the mode's rule; the stand-in moves nothing. Kinematic bodies take no force.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

        // The force falls off linearly from the explosion to the body's nearest collider bounds (its position
        // when it has none) and is nothing beyond the radius; upwardsModifier lowers the explosion's centre
        // for the direction only.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 nearest = transform.position;
            float distance = Vector3.Distance(nearest, explosionPosition);
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                if (!c.enabled || c.attachedRigidbody != this) continue;
                Vector3 p = c.bounds.ClosestPoint(explosionPosition);
                float d = Vector3.Distance(p, explosionPosition);
                if (d < distance) { nearest = p; distance = d; }
            }
            if (explosionRadius > 0f && distance > explosionRadius) return;
            Vector3 centre = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 direction = nearest - centre;
            if (direction.sqrMagnitude < 1E-10f) direction = transform.position - centre;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(direction.normalized * (explosionForce * falloff), mode);
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
    }

    // What one side of a collision learns about the other side.
    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        internal GameObject m_GameObject;
        internal ContactPoint[] m_Contacts;
        internal Vector3 m_RelativeVelocity;

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Rigidbody; } }
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
    }

    public struct WheelHit
    {
        public Vector3 point { get; set; }
        public float force { get; set; }
        public float forwardSlip { get; set; }
        public float sidewaysSlip { get; set; }
    }
}
