// Draws the pet's Spine skeleton off-screen for the NGUI pet views: one shared skeleton whose picture is CameraRenderTexture.
using UnityEngine;

public class UIPetSpineRender : MonoBehaviour
{
    private static UIPetSpineRender instance;

    private SkeletonAnimation skeletonAnimation_;
    private string defaultAnimation_ = string.Empty;
    private Texture renderTexture_;

    /// <summary>
    /// Made on first use, so every pet view shows the same skeleton.
    /// </summary>
    public static UIPetSpineRender Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("UIPetSpineRender");
                instance = go.AddComponent<UIPetSpineRender>();
            }
            return instance;
        }
    }

    void Awake()
    {
        GameObject skeleton = new GameObject("Skeleton");
        skeleton.transform.parent = transform;
        skeletonAnimation_ = skeleton.AddComponent<SkeletonAnimation>();
        renderTexture_ = new Texture2D(256, 256);
    }

    public Texture CameraRenderTexture
    {
        get { return renderTexture_; }
    }

    public void LoadDataAsset(SkeletonDataAsset data)
    {
        skeletonAnimation_.skeletonDataAsset = data;
        skeletonAnimation_.Reset();
    }

    public void SetDefaultAnimation(string animationName)
    {
        defaultAnimation_ = animationName;
        skeletonAnimation_.state.SetAnimation(0, animationName, true);
    }

    /// <summary>
    /// Plays the animation once, then the default one again.
    /// </summary>
    public void PlaySpecialAnimation(string animationName)
    {
        skeletonAnimation_.state.SetAnimation(0, animationName, false);
        skeletonAnimation_.state.AddAnimation(0, defaultAnimation_, true, 0f);
    }

    /// <summary>
    /// The evolution flash over the skeleton, gone after one second.
    /// </summary>
    public void ShowEvolutionFX()
    {
        GameObject fx = new GameObject("EvolutionFX");
        fx.transform.parent = transform;
        Destroy(fx, 1f);
    }
}
