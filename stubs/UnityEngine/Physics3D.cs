// Stand-in for the Unity engine (UnityEngine) physics: 3D colliders as world-space boxes (rotation
// ignored); Physics.Raycast is a test of the ray origin's x and y against them. No physics engine.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal abstract void GetBox(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            Vector3 c = new Vector3(position.x + center.x * scale.x, position.y + center.y * scale.y, position.z + center.z * scale.z);
            Vector3 half = new Vector3(System.Math.Abs(size.x * scale.x) / 2, System.Math.Abs(size.y * scale.y) / 2, System.Math.Abs(size.z * scale.z) / 2);
            min = new Vector3(c.x - half.x, c.y - half.y, c.z - half.z);
            max = new Vector3(c.x + half.x, c.y + half.y, c.z + half.z);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform
        {
            // This returns only the collider's transform. Unity's RaycastHit.transform returns the
            // attached rigidbody's transform when there is one.
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo);
        }

        // The hit is the enabled collider under the origin's x and y nearest the camera (lowest z).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled)
                {
                    continue;
                }
                collider.GetBox(out Vector3 min, out Vector3 max);
                if (origin.x < min.x || origin.x > max.x || origin.y < min.y || origin.y > max.y || min.z >= nearest)
                {
                    continue;
                }
                nearest = min.z;
                hitInfo = new RaycastHit
                {
                    collider = collider,
                    point = new Vector3(origin.x, origin.y, min.z)
                };
            }
            return hitInfo.collider != null;
        }
    }
}
