// Stand-in for the Unity engine: bodies and boxes, with no physics engine. The host moves the
// bodies and reports their contacts; Raycast tests the boxes of the open scene.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool freezeRotation { get; set; }

        // Nothing puts a body to sleep here.
        public bool IsSleeping() => false;

        public void WakeUp()
        {
        }

        // Mass 1, so a force and an acceleration change the velocity alike over one physics step.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.fixedDeltaTime;
    }

    // A unit box along the world axes at transform.position, scaled by transform.localScale.
    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        private float Min(int axis) => transform.position[axis] - System.Math.Abs(transform.localScale[axis]) / 2f;
        private float Max(int axis) => transform.position[axis] + System.Math.Abs(transform.localScale[axis]) / 2f;

        internal bool Contains(Vector3 point)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (point[axis] < Min(axis) || point[axis] > Max(axis))
                {
                    return false;
                }
            }
            return true;
        }

        // Slab test: where the ray enters the box, along a unit direction.
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            float length = Vector3.Distance(direction, Vector3.zero);
            float near = 0f;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float d = direction[axis] / length;
                if (d == 0f)
                {
                    if (origin[axis] < Min(axis) || origin[axis] > Max(axis))
                    {
                        far = -1f;
                    }
                    continue;
                }
                float t1 = (Min(axis) - origin[axis]) / d;
                float t2 = (Max(axis) - origin[axis]) / d;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    // Filled by the host that reports the contact.
    public class Collision
    {
        public ContactPoint[] contacts { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // The nearest box of an active collider that the ray meets within maxDistance; a box
        // that holds the origin (the caster's own) is passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.Contains(origin) && c.Hit(origin, direction, out float distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
