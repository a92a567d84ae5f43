// Stand-in for UnityEngine.Collider: a collision shape (no physics runs), with its world-space bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The world-space box around the shape: its local box put through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 center, out Vector3 size);
                Vector3 min = default, max = default;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3(
                        (i & 1) == 0 ? -size.x / 2f : size.x / 2f,
                        (i & 2) == 0 ? -size.y / 2f : size.y / 2f,
                        (i & 4) == 0 ? -size.z / 2f : size.z / 2f);
                    Vector3 p = transform.TransformPoint(corner);
                    min = i == 0 ? p : new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = i == 0 ? p : new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) / 2f, max - min);
            }
        }

        /// <summary>The shape's box in the object's own space.</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }
    }
}
