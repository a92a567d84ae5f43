/*
 * Wraps UnityEngine.PlayerPrefs behind one named method per stored setting, so callers never spell
 * key strings themselves. The keys fall into groups: the latest app version and its upgrade hints,
 * per-level PVE progress, completion flags for the newbie guide steps, counters for the crown and
 * star guides, and the Weibo avatar. Bool values go through GetBool and SetBool. No method here
 * calls PlayerPrefs.Save, so writes rely on Unity flushing PlayerPrefs itself, as it does when the
 * application quits.
 */
using UnityEngine;

/// <summary>
/// The game's PlayerPrefs keys, each named once, with typed reads and writes. Flags are stored as
/// ints (1 = true); per-level values use the key followed by the level id.
/// </summary>
public static class FWPlayerPrefs
{
    private const string KEY_LATEST_VERSION = "LatestVersion";
    private const string KEY_LATEST_VERSION_FORCE_UPGRADE = "LatestVersionForceUpgrade";
    private const string KEY_LATEST_VERSION_UPGRADE_DES = "LatestVersionUpgradeDes";
    private const string KEY_LATEST_VERSION_UPGRADE_URL = "LatestVersionUpgradeURL";
    private const string KEY_LATEST_VERSION_UPGRADE_HINTED = "LatestVersionUpgradeHinted";

    /// <summary>
    /// These are prefixes: the full key is the prefix followed by the level id, so level 12 gives
    /// PVELevelWon_12. Renaming a prefix orphans the progress already saved under the old one.
    /// </summary>
    private const string KEY_PVE_LEVEL_LOCKED_STATUS = "PVELevelLockedStatus_";
    private const string KEY_PVE_LEVEL_WON = "PVELevelWon_";
    private const string KEY_PVE_LEVEL_ENTERED = "PVELevelEntered_";
    private const string KEY_PVE_LEVEL_FAILED_TIMES = "PVELevelFailedTimes_";
    /// <summary>
    /// A single key with no level suffix; within this class it is only ever deleted.
    /// </summary>
    private const string KEY_PVE_STATISTICS_BACKUP = "PVEStatisticsBackup";

    private const string KEY_NEWBIE_GUIDE_DISPATCH = "NewbieGuideDispatch";
    private const string KEY_NEWBIE_GUIDE_DISPATCH_BAR = "NewbieGuideDispatchBar";
    private const string KEY_NEWBIE_GUIDE_UPGRADE_TOWER = "NewbieGuideUpgradeTower";
    private const string KEY_NEWBIE_GUIDE_UPGRADE_ATTACK_TOWER = "NewbieGuideUpgradeAttackTower";
    private const string KEY_NEWBIE_GUIDE_TECHNOLOGY_TOWER = "NewbieGuideTechnologyTower";
    private const string KEY_NEWBIE_GUIDE_TOWER_CHANGE_TYPE = "NewbieGuideTowerChangeType";
    private const string KEY_NEWBIE_GUIDE_PET_FEED = "NewbieGuidePetFeed";

    private const string KEY_CROWN_GUIDE = "CrownGuide";
    private const string KEY_STAR_GUIDE = "StarGuide";

    private const string KEY_WEIBO_AVATAR_URL = "WeiboAvatarUrl";
    private const string KEY_WEIBO_AVATAR_ID_IN_JY_SERVER = "WeiboAvatarIdInJYServer";

    #region App upgrade
    public static string GetLatestVersion()
    {
        // Returns an empty string when no version has been stored.
        return PlayerPrefs.GetString(KEY_LATEST_VERSION, string.Empty);
    }

    public static void SetLatestVersion(string version)
    {
        PlayerPrefs.SetString(KEY_LATEST_VERSION, version);
    }

    public static bool GetLatestVersionForceUpgrade()
    {
        // Reads false until SetLatestVersionForceUpgrade(true) has run, because a missing key
        // reads as 0.
        return GetBool(KEY_LATEST_VERSION_FORCE_UPGRADE);
    }

    public static void SetLatestVersionForceUpgrade(bool force)
    {
        SetBool(KEY_LATEST_VERSION_FORCE_UPGRADE, force);
    }

    public static void SetLatestVersionUpgradeDes(string description)
    {
        PlayerPrefs.SetString(KEY_LATEST_VERSION_UPGRADE_DES, description);
    }

    public static string GetLatestVersionUpgradeURL()
    {
        return PlayerPrefs.GetString(KEY_LATEST_VERSION_UPGRADE_URL, string.Empty);
    }

    public static void SetLatestVersionUpgradeURL(string url)
    {
        PlayerPrefs.SetString(KEY_LATEST_VERSION_UPGRADE_URL, url);
    }

    public static bool GetLatestVersionUpgradeHinted()
    {
        return GetBool(KEY_LATEST_VERSION_UPGRADE_HINTED);
    }

    public static void SetLatestVersionUpgradeHinted(bool hinted)
    {
        SetBool(KEY_LATEST_VERSION_UPGRADE_HINTED, hinted);
    }
    #endregion

    #region PVE levels
    /// <summary>
    /// A level never stored reads as Locked.
    /// </summary>
    public static FWPVELevelLockedStatus GetLevelLockedStatus(int levelId)
    {
        // The stored int is cast straight back to FWPVELevelLockedStatus, so the enum's numeric
        // values must stay unchanged for saved progress to read correctly.
        return (FWPVELevelLockedStatus)PlayerPrefs.GetInt(KEY_PVE_LEVEL_LOCKED_STATUS + levelId, (int)FWPVELevelLockedStatus.Locked);
    }

    public static void SetLevelLockedStatus(int levelId, FWPVELevelLockedStatus status)
    {
        PlayerPrefs.SetInt(KEY_PVE_LEVEL_LOCKED_STATUS + levelId, (int)status);
    }

    public static bool GetPVELevelWon(int levelId)
    {
        return GetBool(KEY_PVE_LEVEL_WON + levelId);
    }

    /// <summary>
    /// Only ever stores true; ResetPVELevelWon deletes the key so that the level reads as not won
    /// again.
    /// </summary>
    public static void SetPVELevelWon(int levelId)
    {
        SetBool(KEY_PVE_LEVEL_WON + levelId, true);
    }

    public static void ResetPVELevelWon(int levelId)
    {
        PlayerPrefs.DeleteKey(KEY_PVE_LEVEL_WON + levelId);
    }

    public static void SetPVELevelEntered(int levelId)
    {
        SetBool(KEY_PVE_LEVEL_ENTERED + levelId, true);
    }

    public static void ResetPVELevelEntered(int levelId)
    {
        PlayerPrefs.DeleteKey(KEY_PVE_LEVEL_ENTERED + levelId);
    }

    /// <summary>
    /// A level that has never failed reads 0. The count is not incremented here: the caller passes
    /// the new total to SetPveLevelFailedTimes.
    /// </summary>
    public static int GetPveLevelFailedTimes(int levelId)
    {
        return PlayerPrefs.GetInt(KEY_PVE_LEVEL_FAILED_TIMES + levelId, 0);
    }

    public static void SetPveLevelFailedTimes(int levelId, int times)
    {
        PlayerPrefs.SetInt(KEY_PVE_LEVEL_FAILED_TIMES + levelId, times);
    }

    public static void ClearPVEStatisticsBackup()
    {
        PlayerPrefs.DeleteKey(KEY_PVE_STATISTICS_BACKUP);
    }
    #endregion

    #region Newbie guide
    /// <summary>
    /// Each guide step has its own key, and a missing key reads as not completed, so on a fresh
    /// install every step reads false.
    /// </summary>
    public static bool GetNewbieGuideofDispatchStatus()
    {
        return GetBool(KEY_NEWBIE_GUIDE_DISPATCH);
    }

    public static void SetNewbieGuideofDispatchStatus(bool completed)
    {
        SetBool(KEY_NEWBIE_GUIDE_DISPATCH, completed);
    }

    public static void SetNewbieGuideofDispatchBarStatus(bool completed)
    {
        SetBool(KEY_NEWBIE_GUIDE_DISPATCH_BAR, completed);
    }

    public static bool GetNewbieGuideofUpgradeTowerStatus()
    {
        return GetBool(KEY_NEWBIE_GUIDE_UPGRADE_TOWER);
    }

    public static void SetNewbieGuideofUpgradeTowerStatus(bool completed)
    {
        SetBool(KEY_NEWBIE_GUIDE_UPGRADE_TOWER, completed);
    }

    public static bool GetNewbieGuideofUpgradeAttackTowerStatus()
    {
        return GetBool(KEY_NEWBIE_GUIDE_UPGRADE_ATTACK_TOWER);
    }

    public static void SetNewbieGuideofUpgradeAttackTowerStatus(bool completed)
    {
        SetBool(KEY_NEWBIE_GUIDE_UPGRADE_ATTACK_TOWER, completed);
    }

    public static bool GetNewbieGuideofTechnologyTowerStatus()
    {
        return GetBool(KEY_NEWBIE_GUIDE_TECHNOLOGY_TOWER);
    }

    public static void SetNewbieGuideofTechnologyTowerStatus(bool completed)
    {
        SetBool(KEY_NEWBIE_GUIDE_TECHNOLOGY_TOWER, completed);
    }

    public static bool GetNewbieGuideofTowerChangeTypeStatus()
    {
        return GetBool(KEY_NEWBIE_GUIDE_TOWER_CHANGE_TYPE);
    }

    public static void SetNewbieGuideofTowerChangeTypeStatus(bool completed)
    {
        SetBool(KEY_NEWBIE_GUIDE_TOWER_CHANGE_TYPE, completed);
    }

    public static bool GetNewbieGuideofPetFeedIfCompleted()
    {
        return GetBool(KEY_NEWBIE_GUIDE_PET_FEED);
    }

    public static void SetNewbieGuideofPetFeedIfCompleted(bool completed)
    {
        SetBool(KEY_NEWBIE_GUIDE_PET_FEED, completed);
    }

    /// <summary>
    /// Deleting the key reads back the same as SetNewbieGuideofPetFeedIfCompleted(false): the
    /// getter returns false either way.
    /// </summary>
    public static void ClearNewbieGuideofPetFeedIfCompleted()
    {
        PlayerPrefs.DeleteKey(KEY_NEWBIE_GUIDE_PET_FEED);
    }

    /// <summary>
    /// How many times the crown guide has been shown.
    /// </summary>
    public static int GetCrownGuide()
    {
        return PlayerPrefs.GetInt(KEY_CROWN_GUIDE, 0);
    }

    public static void SetCrownGuide()
    {
        // Increments by reading the stored count first: an unset key gives 0, so the first call
        // stores 1 and the next stores 2.
        PlayerPrefs.SetInt(KEY_CROWN_GUIDE, GetCrownGuide() + 1);
    }

    /// <summary>
    /// Counts the star guide on its own key; the crown counter is left as it is.
    /// </summary>
    public static void SetStarGuide()
    {
        // Follows the same read-then-add pattern as SetCrownGuide, starting from 0 when the key is
        // unset.
        PlayerPrefs.SetInt(KEY_STAR_GUIDE, PlayerPrefs.GetInt(KEY_STAR_GUIDE, 0) + 1);
    }
    #endregion

    #region Weibo
    public static void SetWeiboAvatarUrl(string url)
    {
        PlayerPrefs.SetString(KEY_WEIBO_AVATAR_URL, url);
    }

    public static void SetWeiboAvatarIdInJYServer(string id)
    {
        PlayerPrefs.SetString(KEY_WEIBO_AVATAR_ID_IN_JY_SERVER, id);
    }

    /// <summary>
    /// Forgets the stored Weibo avatar.
    /// </summary>
    public static void ClearWeibo()
    {
        // Both avatar keys are removed together, so neither the URL nor the id outlives the other.
        PlayerPrefs.DeleteKey(KEY_WEIBO_AVATAR_URL);
        PlayerPrefs.DeleteKey(KEY_WEIBO_AVATAR_ID_IN_JY_SERVER);
    }
    #endregion

    private static bool GetBool(string key)
    {
        // Only the exact value 1 reads as true; a stored 2 or -1 reads as false, as does a missing
        // key.
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        // Stores 1 or 0, the pair of values that GetBool reads back.
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
