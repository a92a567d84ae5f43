/*
 * Drives a pointing-finger sprite that guides use to show a tap, a double tap or a drag,
 * optionally with a tk2d cursor arrow that stretches along the drag. The singleton comes from a
 * tagged scene object or a prefab, and Awake puts it under UI Root and hides it. Each gesture
 * places the finger, sets the frames on FWUISpriteAnimation and plays them once. Callers learn of
 * completion through AnimationCompleted or, for drags, a TweenPosition finished callback. The
 * cursor lives in cursorObj until a finished drag, HideFinger or DestroySelf removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FWFingerManager : MonoBehaviour
{
    private GameObject cursorObj;

    private static FWFingerManager instance;

    private static readonly object LockObj = new object();
    public static FWFingerManager Instance
    {
        get
        {
            if (instance == null)
            {//如果场景上面有，直接赋值不必通过unity的find寻找

                lock (LockObj)
                {//确保线程安全
                    GameObject singleTon = GameObject.FindWithTag("FingerManager")
                        ?? (GameObject)Instantiate(Resources.Load("Game/Prefab/NewbieGuide/Finger"));

                    // There is no AddComponent fallback here, so the found or instantiated object
                    // must already carry FWFingerManager.
                    instance = singleTon.GetComponent<FWFingerManager>();
                }
            }
            return instance;
        }
    }

    private FWFingerManager()
    { }

    void Awake()
    {
        gameObject.name = "Finger";
        mTransform = transform;

        mTransform.parent = GameObject.Find("UI Root").transform;
        mTransform.localScale = Vector3.one;

        mSprite = gameObject.GetComponent<UISprite>();
        mSpriteAnimation = gameObject.GetComponent<FWUISpriteAnimation>();

        HideFinger();
    }

    public void FingerTap(Vector3 tapPos, bool isLocal, Action tapCompleted = null)
    {
        Vector3 tapPosLocal = tapPos;
        // World input becomes a local position by setting position and reading localPosition back.
        if (!isLocal)
        {
            mTransform.position = tapPos;
            tapPosLocal = mTransform.localPosition;
        }
        mTransform.localPosition = tapPosLocal;
        mSprite.alpha = 1;

        // The animation component is replaced with a fresh one, so callbacks and settings from an
        // earlier gesture are dropped; the other gestures reuse the existing component.
        DestroyImmediate(mSpriteAnimation);
        mSpriteAnimation = gameObject.AddComponent<FWUISpriteAnimation>();
        mSpriteAnimation.framesPerSecond = 6;
        mSpriteAnimation.loopTimes = 1;
        mSpriteAnimation.SpriteNames = new List<string>()
        {
            "FingerTap0001",
            "FingerTap0002",
            "FingerTap0003"
        };
        mSpriteAnimation.Reset();
        mSpriteAnimation.Play();

        mSpriteAnimation.AnimationCompleted = delegate()
        {
            if (tapCompleted != null)
            {
                tapCompleted();
            }
        };
    }

    public void FingerDoubleTap(Vector3 tapPos, bool isLocal, Action tapCompleted = null)
    {
        Vector3 tapPosLocal = tapPos;
        if (!isLocal)
        {
            mTransform.position = tapPos;
            tapPosLocal = mTransform.localPosition;
        }
        mTransform.localPosition = tapPosLocal;
        mSprite.alpha = 1;

        mSpriteAnimation.framesPerSecond = 6;
        mSpriteAnimation.loopTimes = 1;
        mSpriteAnimation.SpriteNames = new List<string>()
        {
            "FingerTap0001",
            "FingerTap0002",
            "FingerTap0003",
            "FingerTap0002",
            "FingerTap0003",
            "FingerTap0004",
        };
        mSpriteAnimation.Reset();
        mSpriteAnimation.Play();

        mSpriteAnimation.AnimationCompleted = delegate()
        {
            if (tapCompleted != null)
            {
                tapCompleted();
            }
        };
    }

    public void FingerDrag(Vector3 fromPos, Vector3 targetPos, bool isLocal, float dragSpeed, Action tapCompleted = null, Action dragCompleted = null)
    {
        // With world input, the points are converted through the parent's transform.
        Vector3 fromPosLocal = isLocal ? fromPos : mTransform.parent.InverseTransformPoint(fromPos);
        Vector3 targetPosLocal = isLocal ? targetPos : mTransform.parent.InverseTransformPoint(targetPos);
        mTransform.localPosition = fromPosLocal;
        mSprite.alpha = 1;

        mSpriteAnimation.framesPerSecond = 6;
        mSpriteAnimation.loopTimes = 1;
        mSpriteAnimation.SpriteNames = new List<string>()
        {
            "FingerTap0001",
            "FingerTap0002",
            "FingerTap0004"
        };
        // No Reset is called before Play here, unlike in the tap methods.
        mSpriteAnimation.Play();

        mSpriteAnimation.AnimationCompleted = delegate()
        {
            if (tapCompleted != null)
            {
                tapCompleted();
            }

            // The tween starts from wherever the finger is and lasts local distance / dragSpeed
            // seconds. For example, 300 units at 150 per second take 2 s; a dragSpeed of 0 makes
            // the float duration infinite.
            TweenPosition tweenPostion = TweenPosition.Begin(gameObject, Vector3.Distance(fromPosLocal, targetPosLocal) / dragSpeed, targetPosLocal);
            tweenPostion.AddOnFinished(delegate()
            {
                if (dragCompleted != null)
                {
                    dragCompleted();
                }
            });

        };
    }

    public void FingerDragWithCursorArrow(Vector3 fromPos, Vector3 targetPos, bool isLocal, float dragSpeed, Action tapCompleted = null, Action dragCompleted = null)
    {
        Vector3 fromPosLocal = isLocal ? fromPos : mTransform.parent.InverseTransformPoint(fromPos);
        Vector3 targetPosLocal = isLocal ? targetPos : mTransform.parent.InverseTransformPoint(targetPos);
        mTransform.localPosition = fromPosLocal;
        mSprite.alpha = 1;

        mSpriteAnimation.framesPerSecond = 6;
        mSpriteAnimation.loopTimes = 1;
        mSpriteAnimation.SpriteNames = new List<string>()
        {
            "FingerTap0001",
            "FingerTap0002",
            "FingerTap0004"
        };
        mSpriteAnimation.Play();

        mSpriteAnimation.AnimationCompleted = delegate()
        {
            if (tapCompleted != null)
            {
                tapCompleted();
                // Cleared after the call so a repeated AnimationCompleted cannot run it twice.
                tapCompleted = null;
            }

            //begin cursor arrow
            cursorObj = CursorArrowHandle.GetArrowObject(FWUIFactionColor.Blue);
            cursorObj.SetActive(false);
            // Adding -z - 2 to the current z leaves the cursor at z = -2 before it is shown.
            cursorObj.transform.position += new Vector3(0, 0, -cursorObj.transform.position.z - 2);
            cursorObj.transform.rotation = new Quaternion(0, 270, 0, 0);
            float totalLength = Vector3.Distance(fromPosLocal, targetPosLocal);
            TweenPosition tweenPostion = TweenPosition.Begin(gameObject, totalLength / dragSpeed, targetPosLocal);
            cursorObj.SetActive(true);
            tk2dSpriteAnimator animator = cursorObj.GetComponentInChildren<tk2dSpriteAnimator>();
            if (animator != null && !animator.IsPlaying("Shake"))
            {
                animator.Play("Shake");
            }

            // The cursor works in tk2d space. Local input is first turned into world space with
            // the parent's TransformPoint, then both ends go through NGUIPosToTk2dPos.
            Vector3 tkFromPos = PVETools.NGUIPosToTk2dPos(isLocal ? mTransform.parent.TransformPoint(fromPos) : fromPos);
            Vector3 tkTargetPos = PVETools.NGUIPosToTk2dPos(isLocal ? mTransform.parent.TransformPoint(targetPos) : targetPos);
            Vector3 direction = (tkTargetPos - tkFromPos).normalized;
            // Recomputed in tk2d units for the cursor; the tween duration above already used the
            // local distance.
            totalLength = Vector3.Distance(tkFromPos, tkTargetPos);
            tweenPostion.onUpdateCallback = delegate(float factor)
            {
                float length = factor * totalLength;
                // Equals tkFromPos + direction * length / 2, the midpoint between the drag start
                // and the current tip. For example, a total of 4 at factor 0.5 gives length 2 and
                // a centre 1 unit from the start.
                Vector2 pos = ((tkFromPos + tkFromPos + direction * length) / 2);
                cursorObj.transform.position = new Vector3(pos.x, pos.y, AdjustScreenHandler.INDEX_Z_ARROW);
                cursorObj.transform.LookAt(tkTargetPos);
                // When the cursor is within 0.01 of the target's x, the y angle is forced to 90
                // after LookAt.
                if (Math.Abs(cursorObj.transform.position.x - tkTargetPos.x) < 0.01f)
                {
                    cursorObj.transform.localRotation = Quaternion.Euler(cursorObj.transform.rotation.eulerAngles.x, 90, cursorObj.transform.rotation.eulerAngles.z);
                }

                if (animator != null)
                {
                    float percent = animator.Sprite.GetBounds().size.x;
                    // Scales x by the drawn length over the sprite's bounds width. For example,
                    // width 0.5 and length 2 give scale 4, and at factor 0 the scale is 0.
                    float scaleFactor = length / percent;
                    animator.transform.localScale = new Vector3(scaleFactor * 1f, 1f, 1f);
                }
            };

            tweenPostion.AddOnFinished(delegate()
            {
                // The cursor is destroyed here only when dragCompleted was given; otherwise it
                // stays until HideFinger or DestroySelf.
                if (dragCompleted != null)
                {
                    dragCompleted();
                    dragCompleted = null;
                    Destroy(cursorObj);
                }
            });

        };
    }

    public void HideFinger()
    {
        mSprite.alpha = 0;
        // Also destroys the drag cursor, if one is held.
        DestroyImmediate(cursorObj);
    }

    public void DestroySelf()
    {
        DestroyImmediate(gameObject);
        DestroyImmediate(cursorObj);
    }

    UISprite mSprite;
    FWUISpriteAnimation mSpriteAnimation;
    Transform mTransform;
}
