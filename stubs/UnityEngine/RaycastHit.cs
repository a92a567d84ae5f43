// Stand-in for UnityEngine.RaycastHit: what a physics query hit (the stand-in has no physics world, so never filled).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; }
        public Vector3 point { get; }
    }
}
