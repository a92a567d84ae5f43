/*
 * Shows a guide arrow that moves in a repeating cycle: it slides from an offset toward a point,
 * plays a short sprite animation, slides back, hides and starts over. The singleton comes from a
 * tagged scene object or a prefab and is put under UI Root in Awake. DoAnimation chains the steps
 * through the moveCompleted and AnimationCompleted callbacks. Update moves the transform whenever
 * movePause is false and fires moveCompleted on arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FWArrowManager : MonoBehaviour
{

    private static FWArrowManager instance;

    private static readonly object LockObj = new object();
    public static FWArrowManager Instance
    {
        get
        {
            if (instance == null)
            {//如果场景上面有，直接赋值不必通过unity的find寻找

                lock (LockObj)
                {//确保线程安全
                    // The prefab is instantiated only when no object with the ArrowManager tag is
                    // found.
                    GameObject singleTon = GameObject.FindWithTag("ArrowManager")
                        ?? (GameObject)Instantiate(Resources.Load("Game/Prefab/NewbieGuide/Arrow"));

                    instance = singleTon.GetComponent<FWArrowManager>() ?? singleTon.AddComponent<FWArrowManager>();
                }
            }
            return instance;
        }
    }

    private FWArrowManager()
    { }

    public void DestroySelf()
    {
        DestroyImmediate(gameObject);
    }

    void Awake()
    {
        gameObject.name = "Arrow";
        mTransform = transform;

        // A GameObject named UI Root must exist when Awake runs.
        mTransform.parent = GameObject.Find("UI Root").transform;
        mTransform.localScale = Vector3.one;

        isShowing = false;
        movePause = true;

        mSprite = gameObject.GetComponent<UISprite>();
        HideArrow();

        mSpriteAnimation = gameObject.GetComponent<FWUISpriteAnimation>();
    }

    /// <summary>
    /// Only sets alpha to 0. Movement and the cycle keep running, and the next DoAnimation pass
    /// sets alpha back to 1.
    /// </summary>
    public void HideArrow()
    {
        if (mSprite != null)
        {
            mSprite.alpha = 0;
        }
    }

    public void ShowArrow(Vector3 pos, float shift, FWArrowDirection arrowDirection, bool islocal = true, GameObject parentObj = null)
    {
        if (!isShowing)
        {
            movePause = true;
            // Setting Direction also rotates mTransform, so Awake must have run first.
            Direction = arrowDirection;
            this.pos = pos;
            this.shift = shift;
            isLocal = islocal;
            this.parentObj = parentObj;
            DoAnimation();
        }
    }

    void DoAnimation()
    {
        // Clears the callback left by a previous cycle so it cannot start a second return move.
        mSpriteAnimation.AnimationCompleted = null;

        Vector3 startPos;
        // The start lies shift units from pos along the axis named by direction. For example, pos
        // (100, 50, 0) with shift 40 and Up gives (100, 90, 0), and the arrow then slides down to
        // pos.
        switch (direction)
        {
            case FWArrowDirection.Up:
                startPos = pos + new Vector3(0, shift, 0);
                break;
            case FWArrowDirection.Down:
                startPos = pos - new Vector3(0, shift, 0);
                break;
            case FWArrowDirection.Left:
                startPos = pos - new Vector3(shift, 0, 0);
                break;
            case FWArrowDirection.Right:
                startPos = pos + new Vector3(shift, 0, 0);
                break;
            default:
                startPos = pos;
                break;
        }

        if (parentObj != null)
        {
            mTransform.parent = parentObj.transform;
        }
        if (isLocal)
        {
            mTransform.localPosition = startPos;
        }
        else
        {
            mTransform.position = startPos;
        }

        SetDefaultSpriteOfArrow();

        mSprite.alpha = 1;
        fromPos = startPos;
        targetPos = pos;
        moveDuration = 0.3f;
        movePause = false;

        // Runs when Update finds the arrow at pos: it pauses movement and plays the five frames
        // once at 16 fps.
        moveCompleted = delegate()
        {
            moveCompleted = null;
            movePause = true;

            mSpriteAnimation.framesPerSecond = 16;
            mSpriteAnimation.loopTimes = 1;
            mSpriteAnimation.SpriteNames = new List<string>()
        {
            "NewbieGuideArrow0002",
            "NewbieGuideArrow0003",
            "NewbieGuideArrow0004",
            "NewbieGuideArrow0005",
            "NewbieGuideArrow0006"
        };
            mSpriteAnimation.Play();
            // After the frames finish, the arrow moves back from pos to startPos. Reaching it
            // hides the arrow, and DoAnimation restarts with the same stored pos, shift and
            // direction.
            mSpriteAnimation.AnimationCompleted = delegate()
            {
                SetDefaultSpriteOfArrow();
                fromPos = pos;
                targetPos = startPos;
                moveDuration = 0.3f;
                movePause = false;

                moveCompleted = delegate()
                {
                    moveCompleted = null;
                    movePause = true;

                    HideArrow();
                    DoAnimation();
                };
            };
        };
    }

    void Update()
    {
        if (!movePause)
        {
            Vector3 currentPos = isLocal ? mTransform.localPosition : mTransform.position;
            // A 2-unit window counts as arrival. Each step is at most 2 units and is taken only
            // while farther than 2 units away, so a step can land inside the window but never past
            // the target.
            if (Math.Abs(Vector3.Distance(currentPos, targetPos)) <= 2.0f)
            {
                if (moveCompleted != null)
                {
                    moveCompleted();
                }
            }
            else
            {
                Vector3 direction = (targetPos - fromPos).normalized;
                float totalLength = Vector3.Distance(fromPos, targetPos);
                // The step aims to cover the path in moveDuration seconds but is capped at 2 units
                // per frame. For example, 40 units, 0.3 s and a 0.016 s frame give 2.13, capped to
                // 2, so the move takes about 20 frames.
                Vector3 unitMove = direction * Mathf.Min(Time.deltaTime / moveDuration * totalLength, 2.0f);
                // Only x and y move; z stays where it was.
                unitMove = new Vector3(unitMove.x, unitMove.y, 0);
                if (isLocal)
                {
                    mTransform.localPosition += unitMove;
                }
                else
                {
                    mTransform.position += unitMove;
                }
            }
        }
    }

    public FWArrowDirection Direction
    {
        get
        {
            return direction;
        }
        set
        {
            direction = value;

            Quaternion rotation;
            switch (direction)
            {
                case FWArrowDirection.Up:
                    rotation = Quaternion.Euler(0, 0, 180);
                    break;
                case FWArrowDirection.Down:
                    rotation = Quaternion.Euler(0, 0, 0);
                    break;
                case FWArrowDirection.Left:
                    rotation = Quaternion.Euler(0, 0, -90);
                    break;
                case FWArrowDirection.Right:
                    rotation = Quaternion.Euler(0, 0, 90);
                    break;
                default:
                    rotation = Quaternion.Euler(0, 0, 0);
                    break;
            }

            mTransform.localRotation = rotation;
        }
    }

    void SetDefaultSpriteOfArrow()
    {
        if (mSprite != null)
        {
            mSprite.spriteName = "NewbieGuideArrow0001";
        }
    }

    UISprite mSprite;
    FWUISpriteAnimation mSpriteAnimation;

    Transform mTransform;
    bool isShowing;
    Vector3 pos, targetPos, fromPos;
    float shift;
    bool isLocal;
    GameObject parentObj;

    bool movePause;
    Action moveCompleted;
    float moveDuration;

    FWArrowDirection direction;
}
