/*
 * Drives one building slot in a selection grid. InitBuild stores the building's type and data,
 * reads its level cap from the build configuration and draws the level label. SwitchBuildStatus
 * toggles the overlay sprites and the icon for the current status. Clicking the slot, or the
 * delayed call that follows a Used status, broadcasts U2U_ChangeBuildStatus with this slot as
 * sender. The replace button broadcasts U2G_RequestBuildChange and shows a loading sprite until
 * the next SwitchBuildStatus hides it. SelectedFlag is reset on each enable, so the automatic
 * broadcast happens at most once per enable.
 */
using System;
using UnityEngine;

public class BuildInfoPage : MonoBehaviour
{
    public GameObject BuildLevelLabel;
    public GameObject UsedSprite;
    public GameObject ReplacedSprite;
    public GameObject LockedSprite;
    public GameObject SelectSprite;
    public GameObject ReplaceButton;
    public GameObject LevelSprite;
    public GameObject loadingSprite;

    public UISprite pathsprite;
    public UISprite showSprite;

    /// <summary>
    /// InitBuild replaces this whole object, so the initial instance only holds until then.
    /// </summary>
    public BuildData BuildData = new BuildData();
    /// <summary>
    /// Holds the last status applied by SwitchBuildStatus, and SetCurrentStatus branches on it.
    /// </summary>
    public BuildActiveStatus BuildStatus;
    public BuildType BuildType;
    /// <summary>
    /// Only InitBuild assigns this, and only to true. BuildLevelUpPage reads it to skip the
    /// material list and show the max-level text.
    /// </summary>
    public bool isMaxLevel = false;
    /// <summary>
    /// Set on each enable and cleared by delaycall, so the selection broadcast that follows a Used
    /// status fires once per enable.
    /// </summary>
    public bool SelectedFlag = false;
    // Use this for initialization
    private void Start()
    {
        OnButtonRegister();
        // Stays hidden until the replace button is pressed.
        loadingSprite.SetActive(false);
    }

    private void OnEnable()
    {
        SelectedFlag = true;
    }

    private void OnDisable()
    {
    }

    #region Button Event

    // Button Register
    private void OnButtonRegister()
    {
        // Assigning with = rather than += keeps a single click handler even if registration runs
        // again.
        UIEventListener.Get(ReplaceButton).onClick = ReplaceBuild;
    }

    // Replace
    private void ReplaceBuild(GameObject button)
    {
        Messenger.Broadcast<BuildType, BuildInfoType>(FWEventType.U2G_RequestBuildChange, BuildType, BuildData.Type);

        // Stays visible until a new status arrives, because SwitchBuildStatus hides it as its
        // first step.
        loadingSprite.SetActive(true);
    }
    #endregion

    #region Init Function
    /// <summary>
    /// Must run before the slot is clicked, because the click handlers and delaycall broadcast
    /// whatever BuildType and BuildData hold at that moment.
    /// </summary>
    public void InitBuild(BuildType type, BuildData data)
    {
        BuildType = type;
        BuildData = data;

        // Applying the status first also hides any loading sprite left by an earlier replace
        // request.
        SwitchBuildStatus(data.Status);

        // The lookup key uses the build info type as the stage id and the current level. All three
        // building kinds are keyed this way here.
        FWBuildIndex index = new FWBuildIndex();
        index.StageId = (int)data.Type;
        index.Level = (int)data.nBuildLevel;

        // Stays 0 for a BuildType that is not handled by the switch.
        int maxLevel = 0;
        switch (type)
        {
            case BuildType.barracks:
                // A missing key falls back to a cap of 10. For example, level 10 with no entry
                // shows LV10/10 and marks the slot as max level.
                maxLevel = ConfigurationManager.Instance.BuildConfig.CampAttributeData.ContainsKey(index) ? ConfigurationManager.Instance.BuildConfig.CampAttributeData[index].MaxLevel : 10;
                break;
            case BuildType.smithery:
                maxLevel = ConfigurationManager.Instance.BuildConfig.SmithyAttributeData.ContainsKey(index) ? ConfigurationManager.Instance.BuildConfig.SmithyAttributeData[index].MaxLevel : 10;
                break;
            case BuildType.turret:
                maxLevel = ConfigurationManager.Instance.BuildConfig.TowerAttributeData.ContainsKey(index) ? ConfigurationManager.Instance.BuildConfig.TowerAttributeData[index].MaxLevel : 10;
                break;
        }

        BuildLevelLabel.GetComponent<UILabel>().text = "LV" + data.nBuildLevel + "/" + maxLevel;
        // isMaxLevel is only raised here and is never cleared, so a slot keeps it once it has been
        // set.
        if (data.nBuildLevel >= maxLevel)
        {
            isMaxLevel = true;
        }
    }

    #endregion

    public void SetBuildSelect()
    {
        SelectSprite.SetActive(true);
    }

    public BuildData GetBuildDataById()
    {
        return BuildData;
    }

    #region Switch Build Status Function

    /// <summary>
    /// Every case except CanUnLock sets all five overlays explicitly. CanUnLock only dims the path
    /// and swaps the icon, leaving the overlays as they were.
    /// </summary>
    public void SwitchBuildStatus(BuildActiveStatus status)
    {
        // Hiding the loading sprite here ends the wait that ReplaceBuild started, once the new
        // status comes back.
        loadingSprite.SetActive(false);
        switch (status)
        {
            case BuildActiveStatus.Free:
                UsedSprite.SetActive(false);
                ReplacedSprite.SetActive(false);
                LockedSprite.SetActive(false);
                SelectSprite.SetActive(false);
                LevelSprite.SetActive(true);
                // pathsprite is optional and checked for null. showSprite is not checked, so it
                // must be assigned.
                if (pathsprite != null)
                {
                    pathsprite.alpha = 1f;
                }

                // The _unlock suffix selects the icon variant for locked or unlockable slots. The
                // Contains checks stop it being added twice or removed when absent, e.g. icon ->
                // icon_unlock -> icon.
                if (showSprite.spriteName.Contains("_unlock"))
                {
                    showSprite.spriteName = showSprite.spriteName.Replace("_unlock", string.Empty);
                }
                break;
            case BuildActiveStatus.CanUnLock:
                if (pathsprite != null)
                {
                    pathsprite.alpha = 0.5f;
                }

                if (!showSprite.spriteName.Contains("_unlock"))
                {
                    showSprite.spriteName = showSprite.spriteName + "_unlock";
                }
                break;
            case BuildActiveStatus.Locked:
                UsedSprite.SetActive(false);
                ReplacedSprite.SetActive(false);
                LockedSprite.SetActive(true);
                SelectSprite.SetActive(false);
                LevelSprite.SetActive(false);
                if (pathsprite != null)
                {
                    pathsprite.alpha = 0.5f;
                }

                if (!showSprite.spriteName.Contains("_unlock"))
                {
                    showSprite.spriteName = showSprite.spriteName + "_unlock";
                }

                break;
            case BuildActiveStatus.Used:
                UsedSprite.SetActive(true);
                ReplacedSprite.SetActive(false);
                LockedSprite.SetActive(false);
                SelectSprite.SetActive(false);
                LevelSprite.SetActive(true);
                if (pathsprite != null)
                {
                    pathsprite.alpha = 1f;
                }

                if (showSprite.spriteName.Contains("_unlock"))
                {
                    showSprite.spriteName = showSprite.spriteName.Replace("_unlock", string.Empty);
                }

                // Invoke finds the method by name, so renaming delaycall silently stops the
                // delayed selection broadcast.
                Invoke("delaycall", .5f);
                break;
            case BuildActiveStatus.Replaced:
                UsedSprite.SetActive(false);
                ReplacedSprite.SetActive(true);
                LockedSprite.SetActive(false);
                SelectSprite.SetActive(false);
                LevelSprite.SetActive(true);
                if (pathsprite != null)
                {
                    pathsprite.alpha = 1f;
                }

                if (showSprite.spriteName.Contains("_unlock"))
                {
                    showSprite.spriteName = showSprite.spriteName.Replace("_unlock", string.Empty);
                }
                break;
        }

        // Recorded even for a status outside the switch, which leaves the visuals untouched.
        BuildStatus = status;
    }

    private void delaycall()
    {
        // Skips the broadcast once the slot has already announced itself since the last enable.
        if (SelectedFlag)
        {
            Messenger.Broadcast<BuildType, BuildData, GameObject>(FWEventType.U2U_ChangeBuildStatus, BuildType, BuildData, gameObject);
            SelectedFlag = false;
        }
    }

    #endregion

    /// <summary>
    /// Selecting a Free slot turns it Replaced, and deselecting a Replaced slot turns it Free.
    /// Locked, Used and CanUnLock keep their status and only have SelectSprite toggled.
    /// </summary>
    public void SetCurrentStatus(bool isTrue)
    {
        SelectSprite.SetActive(isTrue);
        switch (BuildStatus)
        {
            case BuildActiveStatus.Free:
                if (isTrue)
                {
                    SwitchBuildStatus(BuildActiveStatus.Replaced);
                }

                break;
            case BuildActiveStatus.Locked:
                break;
            case BuildActiveStatus.Used:
                break;
            case BuildActiveStatus.Replaced:
                if (!isTrue)
                {
                    SwitchBuildStatus(BuildActiveStatus.Free);
                }

                break;
        }
    }

    /// <summary>
    /// NGUI's click message calls this on this object. It reselects the slot through the same event
    /// that delaycall uses, then adds a tooltip once.
    /// </summary>
    private void OnClick()
    {
        Messenger.Broadcast<BuildType, BuildData, GameObject>(FWEventType.U2U_ChangeBuildStatus, BuildType, BuildData, gameObject);

        // The tooltip is built only while no RemarkLayer component is present, so later clicks
        // only rebroadcast.
        if (gameObject.GetComponent<RemarkLayer>() == null)
        {
            RemarkLayerLisenter remark = gameObject.AddComponent<RemarkLayerLisenter>();
            remark.Size = new Vector2(76f, 76f);
            remark.Type = RemarkType.TitleContent;
            remark.Position = RemarkPositionType.Up;

            FWBuildIndex index;
            index = new FWBuildIndex();
            // Tooltip text comes from the level-1 config entry. Barracks are keyed by this build's
            // type, while smithery and turret always use stage 1. A missing entry leaves the
            // tooltip without a title or content.
            index.Level = 1;
            BuildLevelAttribute data;
            if (BuildType == BuildType.barracks)
            {
                index.StageId = (int)BuildData.Type;
                if (ConfigurationManager.Instance.BuildConfig.CampAttributeData.ContainsKey(index))
                {
                    data = ConfigurationManager.Instance.BuildConfig.CampAttributeData[index];
                    remark.Title = data.FeatureTitle;
                    remark.Content = data.Feature;
                }
            }
            else if (BuildType == BuildType.smithery)
            {
                index.StageId = 1;
                if (ConfigurationManager.Instance.BuildConfig.SmithyAttributeData.ContainsKey(index))
                {
                    data = ConfigurationManager.Instance.BuildConfig.SmithyAttributeData[index];
                    remark.Title = data.FeatureTitle;
                    remark.Content = data.Feature;
                }
            }
            else if (BuildType == BuildType.turret)
            {
                index.StageId = 1;
                if (ConfigurationManager.Instance.BuildConfig.TowerAttributeData.ContainsKey(index))
                {
                    data = ConfigurationManager.Instance.BuildConfig.TowerAttributeData[index];
                    remark.Title = data.FeatureTitle;
                    remark.Content = data.Feature;
                }
            }
        }
    }
}
