// Stand-in for Unity's engine: colliders, rigidbodies, rays, bounds and layers. No physics runs: values are kept; raycasts test rays against enabled colliders' bounds
// (wheel colliders are not hit, as in Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;

        // size x scale, centred on the transformed center; rotation ignored.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 scaled = new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), size.z * Mathf.Abs(scale.z));
                return new Bounds(transform.TransformPoint(center), scaled);
            }
        }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float rpm;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        // No inertia tensor: angularVelocity changes by torque x fixedDeltaTime / mass.
        public void AddTorque(Vector3 torque) { angularVelocity += torque * (Time.fixedDeltaTime / mass); }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        /// <summary>
        /// Does nothing here; Unity pushes the body away from the explosion point.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Object item in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider collider = (Collider)item;
                float distance;
                if (!collider.enabled || collider is WheelCollider || (layerMask & (1 << collider.gameObject.layer)) == 0 || !Enters(ray, collider.bounds, out distance))
                    continue;
                // A ray that starts inside a box enters it at distance 0 and counts as a hit here,
                // whereas Unity's raycasts do not detect colliders that hold the ray's origin.
                if (distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    // The normal is the reversed ray direction, not the surface normal of the face
                    // that Unity reports.
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance), normal = -ray.direction };
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // ~0 takes in the Ignore Raycast layer too, unlike Unity, whose default mask for these
            // overloads leaves that layer out.
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, ~0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        // Slab test: the distance along the ray at which it enters the box (0 when it starts inside).
        private static bool Enters(Ray ray, Bounds box, out float distance)
        {
            float[] origins = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] directions = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] mins = { box.min.x, box.min.y, box.min.z };
            float[] maxs = { box.max.x, box.max.y, box.max.z };
            float near = 0f, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = origins[axis], direction = directions[axis];
                if (Mathf.Abs(direction) < 1e-6f)
                {
                    if (origin < mins[axis] || origin > maxs[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[axis] - origin) / direction, t2 = (maxs[axis] - origin) / direction;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Always empty, unlike Unity, which returns the colliders touching the sphere.
            return new Collider[0];
        }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Buttons", 8 },
            { "T4MObj", 9 },
            { "DynamicObjects", 12 },
        };

        public int value;

        public static int NameToLayer(string layerName)
        {
            int layer;
            // Names come from the fixed table above, not from the project's layer settings as in
            // Unity, so a layer name not listed there gives -1.
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
