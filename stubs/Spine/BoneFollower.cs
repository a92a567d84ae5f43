// Stand-in for Spine's BoneFollower: keeps its object at the named bone; with no bone data, at the skeleton's position.
using UnityEngine;

public class BoneFollower : MonoBehaviour
{
    public SkeletonRenderer skeletonRenderer;

    public string boneName;

    private void Update()
    {
        if (skeletonRenderer != null)
        {
            transform.position = skeletonRenderer.transform.position;
        }
    }
}
