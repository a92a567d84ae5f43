/*
 * Flies a pet across the screen as a Spine skeleton with a skill effect attached to one of its
 * bones. Show must be called first, because it fetches the SkeletonAnimation that every helper
 * below checks before acting. Show places the object by corner and loads skeleton data for the
 * pet. It then starts a looping animation and tweens the object to the far side for 4 seconds,
 * after which iTween calls DestroySelf. PlaySkill instead plays the animation once, then tweens
 * back to origionPosition and destroys itself. In both paths the owner's callback is invoked: Show
 * runs it after 2 seconds, and PlaySkill runs it at once.
 */
using UnityEngine;
using Spine.Unity;

public class GamePetSpineRender: MonoBehaviour,IPetRender
{
    private SkeletonAnimation skeletonAnimation;
    private Vector3 targetPos;
    private Vector3 origionPosition;
    private System.Action skillCallback;

    private FWPetCurrentState thispet;

    void Start()
    {
        // Scales the object by 50 on every axis.
        transform.localScale = Vector3.one*50;
    }
    void Update()
    {

    }

    public void Show(FWPetCurrentState pet,TextAnchor pos,System.Action playCallBack)
    {
        // Fetched here rather than in Start, so the helpers can use it right after Show. If the
        // component is absent, loading, animation and bone following are all skipped.
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        thispet = pet;
        skillCallback = playCallBack;
        targetPos = new Vector3();
        // Left corners start at x -179 and fly right to x 2284. Right corners start at x 2210,
        // turn 180 degrees about Y to face left, and fly to x -279. Upper and lower differ only in
        // start y (886 or 140), and every target y is 747. Any other anchor leaves the position as
        // it is and targetPos at the zero vector.
        switch (pos) {
	        case TextAnchor.UpperLeft: {
                transform.position = new Vector3(-179f, 886f, -20f);   
                targetPos = new Vector3(2284f, 747f, -2f);
	        }
	        break;
            
            case TextAnchor.LowerLeft: {
                transform.position = new Vector3(-179f, 140f, -20f);
                targetPos = new Vector3(2284f, 747f, -20f);
            }
            break;

            case TextAnchor.UpperRight: {
                transform.position = new Vector3(2210f, 886f, -20f);
                targetPos = new Vector3(-279f, 747f, -20f);
                transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
            }
	        break;

            case TextAnchor.LowerRight: {
                transform.position = new Vector3(2210f, 140f, -20f);
                targetPos = new Vector3(-279f, 747f, -20f);
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
	        break;

            default:
	        break;
        }

        if (pet != null) {
            // The path joins pet id and active combat skill id, so pet 1 with skill 3 loads
            // "…skeleton_SkeletonData_ID_1_Level_3".
            LoadDataAsset(Resources.Load<SkeletonDataAsset>("spine/skeletonSource/FireDragon/skeleton_SkeletonData_ID_" + pet.PetId+"_Level_"+pet.ActivedCombatSkillId));
        }
        if (skillCallback != null) {
            // Runs 2 seconds after Show, halfway through the 4-second flight, even when pet is
            // null.
            CallLaterMono.instance.delayCall(()=>{
                skillCallback();
            },2f);
        }
        if (thispet == null) {
            return;
        }
        string heightAni = string.Empty;
        if (thispet.PetId == 1) {
           heightAni = "fly_skill";
        }
        // The effect prefab always uses level 1, e.g. "skill_ID_1_level_1" for pet 1.
        GameObject skillobj = Instantiate(Resources.Load("spine/skeletonSource/FireDragon/skill_ID_"+thispet.PetId+"_level_"+1)) as GameObject;
        if (skillobj != null) {
            SetFollowObj("bone2", skillobj);
        }
        // Only pet id 1 gets a named animation; other pets pass an empty name.
        SetDefaultAnimation(heightAni);
        // When the linear move finishes, iTween invokes DestroySelf by name on this object.
        iTween.MoveTo(gameObject,iTween.Hash("position",targetPos,"time",4f, "oncomplete", "DestroySelf",
            "easetype", iTween.EaseType.linear));
        // Removes the effect after 4 seconds, when the flight ends.
        Destroy(skillobj, 4);
        // Saved as the point PlaySkill tweens back to.
        origionPosition = transform.position;
    }

    /// <summary>
    /// One-shot variant. The effect is removed when the animation ends, followed by a 0.5-second
    /// return to origionPosition and self-destruction.
    /// </summary>
    void PlaySkill()
    {
        if (skillCallback != null) {
            skillCallback();
        }
        if (thispet == null) {
            return;
        }
        string heightAni = string.Empty;
        if (thispet.PetId == 1) {
            heightAni = "skill_fly";
        }
        GameObject skillobj = Instantiate(Resources.Load("spine/skeletonSource/FireDragon/skill_ID_" + thispet.PetId + "_level_"+1)) as GameObject;
        if (skillobj != null) {
            SetFollowObj("bone2",skillobj);
        }
        PlaySpecialAnimation(heightAni, () =>
        {
            Destroy(skillobj);
            iTween.MoveTo(gameObject,iTween.Hash("position",origionPosition,"time",0.5f,"oncomplete","DestroySelf"));
        });
    }
    //设置当前spine数据资源
    public void LoadDataAsset(SkeletonDataAsset data)
    {
        if (skeletonAnimation != null) {
            skeletonAnimation.skeletonDataAsset = data;
            // Reset rebuilds the skeleton so the newly assigned data asset takes effect.
            skeletonAnimation.Reset();
        }            
    }
    //设置特效默认播放的动作
    public void SetDefaultAnimation(string animationName)
    {
        if (skeletonAnimation != null) {
            skeletonAnimation.Reset();
            // Loops on track 0, replacing whatever that track was playing.
            skeletonAnimation.state.SetAnimation(0, animationName, true);
        }
    }

    //播放特定动作，一遍后播放默认动作
    public void PlaySpecialAnimation(string animationName,System.Action completeCallBack)
    {
        if (skeletonAnimation != null) {
            skeletonAnimation.Reset();
            // The End handler is attached to this track entry only. If there is no
            // SkeletonAnimation, completeCallBack never runs.
            skeletonAnimation.state.SetAnimation(0, animationName, false).End += delegate(Spine.AnimationState state,int trackIndex) 
            {
                if (completeCallBack != null) {
                    completeCallBack();
                }
            };
        }
    }
    //设置外边挂件跟随骨骼
    public void SetFollowObj(string boneName, GameObject attachObj)
    {
        if (skeletonAnimation != null) {
            if (attachObj != null) {
                // Each call adds another BoneFollower, which keeps attachObj on the named bone of
                // this skeleton.
                BoneFollower follower = attachObj.AddComponent<BoneFollower>();
                follower.skeletonRenderer = skeletonAnimation;
                follower.boneName = boneName;
            }
        }
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

}
