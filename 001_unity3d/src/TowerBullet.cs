/*
 * Moves a projectile toward a soldier and reports the hit when it arrives. SetTarget must run
 * right after spawning: it stores the target, a fallback position and the firing tower id, then
 * sets the sprite and registers the bullet with the soldier's SoldierController. Each Update steps
 * the bullet toward the soldier while it is active, or toward the stored position once it is gone.
 * On arrival it destroys itself and calls GetShot with the tower id.
 */
using UnityEngine;

public class TowerBullet : MonoBehaviour 
{
    GameObject TargetObj;
    Vector3 TargetPostion;
    int targetTowerId;
    public string DeadAnimationPath { get; private set; }
    tk2dSpriteAnimator anim;
    BulletState state;
    
    void Awake()
    {
        anim = GetComponent<tk2dSpriteAnimator>();
    }

    void Start()
    {
    }

    public void SetTarget(GameObject obj, Vector3 pos,int towerId,int sendTowerpage = 1,int sendTowerstage = 1)
    {
        targetTowerId = towerId;
        TargetObj = obj;
        TargetPostion = pos;
        state = BulletState.InWay;
        this.transform.LookAt(obj.transform);
        this.transform.Rotate(0, -90, 0);
        DeadAnimationPath = "page" + sendTowerpage + "_stage" + sendTowerstage;
        // Stage 5 fires the stage 4 bullet sprite, while DeadAnimationPath, built above, still
        // keeps stage 5.
        if (sendTowerstage == 5)
        {
            sendTowerstage = 4;
        }
        this.gameObject.GetComponent<tk2dSprite>().SetSprite("bullet_page" + sendTowerpage + "_stage" + sendTowerstage);
        TargetObj.GetComponent<SoldierController>().SetBullet(this.gameObject);
    }
    
    /// <summary>
    /// Clearing the target makes Update fly to the stored position and skip GetShot on arrival.
    /// </summary>
    public void TargetisOver()
    {
        TargetObj = null;
    }

    void Update()
    {
        // A zero TargetPostion, as before SetTarget runs, destroys the bullet at once.
        if (state != BulletState.Over && !(TargetPostion == Vector3.zero))
        {
            Vector3 _target = Vector3.zero;
            if (TargetObj != null && TargetObj.activeSelf)
            {
                _target = TargetObj.transform.position;
            }
            else
            {
                _target = TargetPostion;
            }
            {
                // Speed is 700 units per second; converting through Vector2 sets the position's z
                // to 0.
                Vector2 _current = Vector2.MoveTowards(this.transform.position, _target, Time.deltaTime * 700);
                this.transform.position = _current;
                if (Mathf.Abs(this.transform.position.x - _target.x) < 0.1f)
                {
                    if (Mathf.Abs(this.transform.position.y - _target.y) < 0.1f)
                    {
                        state = BulletState.Over;
                        Destroy(this.gameObject);
                        if (TargetObj != null)
                        {
                            TargetObj.GetComponent<SoldierController>().GetShot(targetTowerId);
                        }
                    }
                }

            }
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    enum BulletState
    {
        Init,
        InWay,
        Over,
    }
}
