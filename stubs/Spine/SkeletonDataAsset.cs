// Stand-in for Spine's SkeletonDataAsset: the skeleton data an animation is built from (no data is read).
public class SkeletonDataAsset : UnityEngine.Object
{
}
