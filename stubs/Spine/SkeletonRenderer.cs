// Stand-in for Spine's SkeletonRenderer: holds the skeleton data asset and rebuilds on Reset; nothing is drawn.
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;

    public virtual void Reset()
    {
    }

    protected void Awake()
    {
        Reset();
    }
}
