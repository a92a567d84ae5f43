/*
 * Sets up the battle tip shown over the PVE and PVP scenes when the component starts. Start takes
 * the tip text from the level config for PVE, or from fixed strings for the PVP score and seize
 * modes. It then picks which of two labels is visible and swaps an icon marker in the text for the
 * crown or star icon object. In PVP it also schedules destruction after 10 seconds and starts two
 * coroutines that can overwrite the text, depending on the user's saved pet and rune-map values.
 * WarManager must be assigned before Start runs for any text to appear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

/// <summary>
/// 描述：PVE、PVP战斗界面之上的提示
/// </summary>
public class IxleMexSceneTip : MonoBehaviour
{
    /// <summary>
    /// Set by SetTipText only when the main label is active, so a null value means that label was
    /// hidden at Start.
    /// </summary>
    private UILabel tipLabel;
    private UILabel tipNormalLabel;
    private GameObject iconCrownObj;
    private GameObject iconStarObj;

    private Transform mTransform;

    public WarManager WarManager { get; set; }

    void Start()
    {
        mTransform = transform;
        // Both icons start hidden; Start shows at most one of them later, when its marker is found
        // in the text.
        Transform iconCrownTran = mTransform.FindChild("IconCrown");
        if (iconCrownTran != null)
        {
            iconCrownObj = iconCrownTran.gameObject;
            iconCrownObj.SetActive(false);
        }

        Transform iconStarTran = mTransform.FindChild("IconStar");
        if (iconStarTran != null)
        {
            iconStarObj = iconStarTran.gameObject;
            iconStarObj.SetActive(false);
        }

        if (WarManager != null)
        {
            Transform tipTran = mTransform.FindChild("Label");
            Transform tipTranNormal = mTransform.FindChild("NormalLabel");

            string tipStr = string.Empty;
            if (WarManager.GetGameType() == FWUIGameType.PVE)
            {
                PVEManager pveManager = (PVEManager)WarManager;
                tipStr = PVELevelsConfig.Instance.GetGameSceneTipByLevelId(pveManager.CurrentLevelId);
                // The main label is shown only in the score and seize modes; otherwise the normal
                // label carries the level's tip.
                SetTipActive(tipTran, tipTranNormal, false);
                if(WarManager.GetGameMode() == FWUIGameMode.Score || WarManager.GetGameMode() == FWUIGameMode.Seize)
                {
                    SetTipActive(tipTran, tipTranNormal, true);
                }
            }
            else if (WarManager.GetGameType() == FWUIGameType.PVP)
            {
                // In PVP score or seize the main label carries a fixed text; any other mode
                // switches to the normal label and leaves the text empty.
                SetTipActive(tipTran, tipTranNormal, true);
                if (WarManager.GetGameMode() == FWUIGameMode.Score)
                {
                    tipStr = "占领（皇冠ICON）建筑 尽快获得300分";
                }
                else if (WarManager.GetGameMode() == FWUIGameMode.Seize)
                {
                    tipStr = "占领所有的（星星ICON）建筑";
                }
                else
                {
                    SetTipActive(tipTran, tipTranNormal, false);
                }

                // This timer is cancelled by DelayShowRuneTip when a rune tower is found.
                Invoke("DelayDestroy", 10f);
                StartCoroutine(DelayShowPetTip());
                StartCoroutine(DelayShowRuneTip());
            }

            // The marker is replaced with a run of spaces and the matching icon is switched on;
            // when both markers are present, only the crown is handled.
            if (tipStr.Contains("（皇冠ICON）"))
            {
                tipStr = tipStr.Replace("（皇冠ICON）", "         ");
                iconCrownObj.SetActive(true);
            }
            else if (tipStr.Contains("（星星ICON）"))
            {
                tipStr = tipStr.Replace("（星星ICON）", "       ");
                iconStarObj.SetActive(true);
            }

            SetTipText(tipTran, tipTranNormal, tipStr);
        }
    }

    /// <summary>
    /// Checks activeSelf, the object's own flag rather than whether its parents are active, so
    /// after SetTipActive's either-or choice normally only one label receives the text.
    /// </summary>
    void SetTipText(Transform tipTran, Transform tipTranNormal, string tipText)
    {
        if (null != tipTran && tipTran.gameObject.activeSelf)
        {
            tipLabel = tipTran.GetComponent<UILabel>();
            tipLabel.text = tipText;
        }

        if (null != tipTranNormal && tipTranNormal.gameObject.activeSelf)
        {
            tipNormalLabel = tipTranNormal.GetComponent<UILabel>();
            tipNormalLabel.text = tipText;
        }
    }

    /// <summary>
    /// The two labels are mutually exclusive: true shows Label and hides NormalLabel, false does
    /// the reverse; a missing child is skipped.
    /// </summary>
    void SetTipActive(Transform tipTran, Transform tipTranNormal, bool isActive)
    {
        if (null != tipTran)
        {
            tipTran.gameObject.SetActive(isActive);
        }

        if (null != tipTranNormal)
        {
            tipTranNormal.gameObject.SetActive(!isActive);
        }
    }

    void DelayDestroy()
    {
        Destroy(this.gameObject);
    }

    IEnumerator DelayShowPetTip()
    {
        // Waiting one frame lets Start reach its SetTipText call, so tipLabel is assigned and
        // holds the mode text before that text is saved.
        yield return null;
        if (WarManager != null 
            && WarManager.GetGameType() == FWUIGameType.PVP 
            && FWUserManager.GetInstance().SelfData.LastPVPWithPetTime == 0
            && FWUserManager.GetInstance().SelfData.petInfo.FightingPetId != 0 
            && tipLabel != null)
        {
            // The previous text is kept and put back after 5 seconds.
            string preText = tipLabel.text;
            tipLabel.text = "宠物怒气随己方阵亡士兵数增长";
            yield return new WaitForSeconds(5);
            tipLabel.text = preText;
        }
    }

    IEnumerator DelayShowRuneTip()
    {
        yield return new WaitForSeconds(3);
        if (WarManager != null && WarManager.GetGameType() == FWUIGameType.PVP 
            && FWUserManager.GetInstance().SelfData.LastPVPInRuneMap == 0)
        {
            // Scans the scene for active TowerEntity components; only the first tower of rune type
            // triggers the effect and the text, because the loop breaks after it.
            var towers = GameObject.FindObjectsOfType(typeof(TowerEntity));

            if (towers != null)
            {
                foreach (TowerEntity t in towers)
                {
                    if (t.towerInfo.type == FWUITowerType.Rune)
                    {
                        // The effect is loaded from Resources, placed 10 units along z from the
                        // tower, parented to it, scaled up and destroyed after 2 seconds; if
                        // loading fails, the text still changes.
                        var runObj = Instantiate(Resources.Load("spine/RuneTower/RunrBuffStartFX")) as GameObject;
                        if (runObj != null)
                        {
                            runObj.transform.position = t.transform.position + new Vector3(0, 0, 10);
                            runObj.transform.parent = t.transform;
                            runObj.transform.localScale = new Vector3(150,150,0);
                            Destroy(runObj,2);
                        }

                        // Stops the pending 10-second DelayDestroy, so that timer no longer
                        // removes the tip object.
                        CancelInvoke("DelayDestroy");
                        SetTipText(mTransform.FindChild("Label"), mTransform.FindChild("NormalLabel"),"魔法阵中会出现神符 占领方获得神符增益");
                        // Both icons are hidden because the rune text contains neither marker.
                        iconCrownObj.SetActive(false);
                        iconStarObj.SetActive(false);
                        yield return new WaitForSeconds(5);
                        break;
                    }
                }        
            }
        }
    }
}
