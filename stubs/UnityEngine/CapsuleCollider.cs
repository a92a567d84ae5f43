// Stand-in for UnityEngine.CapsuleCollider: an upright (Y axis) capsule by centre, radius and height.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius);
        }
    }
}
