using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the level table once from a bundled JSON resource and answers per-level lookups by "id";
/// each lookup scans the whole list, so cost grows with the level count.
/// </summary>
public class PVELevelsConfig
{

    /* this class reads in the PVELevelConfig/PVELevelConfig resource and provides
     * each level's information.
     */

    static PVELevelsConfig instance;
    /// <summary>
    /// Holds one Dictionary per level as parsed by MiniJSON; entries that are not dictionaries are
    /// skipped by every lookup.
    /// </summary>
    readonly List<object> levelsConfigList;

    PVELevelsConfig()
    {
        levelsConfigList = LoadData();
    }
    static readonly object LockObj = new object();

    /// <summary>
    /// The instance is created lazily on first access, which loads and parses the resource at that
    /// moment.
    /// </summary>
    public static PVELevelsConfig Instance
    {
        get
        {
            if (instance == null)
            {
                // The null check is made only outside the lock, so two threads arriving together
                // can each build an instance and the last one assigned wins.
                lock (LockObj)
                {
                    instance = new PVELevelsConfig();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Gets the default score by level identifier. Only score-based game mode has a valid config.
    /// If not a score-based game mode, it returns an empty List.
    /// </summary>
    /// <returns>The default score by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public List<int> GetDefaultScoreByLevelId(int levelId)
    {
        var defaultScore = new List<int>();
        // Only score-mode levels read "defaultScore"; any other mode yields an empty list.
        if (GetGameModeByLevelId(levelId) == FWUIGameMode.Score)
        {
            var ds = GetData<string>(levelId, "defaultScore");
            // A score level with no "defaultScore" key gets null from GetData, and Split on it
            // throws.
            var scores = ds.Split('|');
            // Split always returns at least one element, so this count is never zero;
            // "100|200|300" gives three thresholds, and an empty string gives one entry.
            var len = scores.Length;
            if (len > 0){
                for (int i = 0; i < len; ++i)
                {
                    defaultScore.Add(PVETools.TryParseInt(scores[i]));
                }
            }
        }
        return defaultScore;
    }

    /// <summary>
    /// Gets the fail tip use playability behind by level identifier. It's the 
    /// reason you lose the game.
    /// </summary>
    /// <returns>The fail tip by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public string GetFailTipByLevelId(int levelId)
    {
        return GetData<string>(levelId, "failTip");
    }

    /// <summary>
    /// Gets the game mode by level identifier. Game mode includes objection base game 
    /// mode and score base game mode.
    /// </summary>
    /// <returns>The game mode by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public FWUIGameMode GetGameModeByLevelId(int levelId)
    {
        // The stored integer is cast straight to the enum, so a number with no matching member
        // passes through unchanged, and a missing key gives 0.
        return (FWUIGameMode)GetData<int>(levelId, "gameMode");
    }

    /// <summary>
    /// Gets the game scene tip by level identifier. It's the game prompt/cheats when 
    /// you play the game.
    /// </summary>
    /// <returns>The game scene tip by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public string GetGameSceneTipByLevelId(int levelId)
    {
        return GetData<string>(levelId, "gameSceneTip");
    }

    /// <summary>
    /// Gets the level description by level identifier. The description will be
    /// shown in the level detail page.
    /// </summary>
    /// <returns>The level description by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public string GetLevelDesByLevelId(int levelId)
    {
        // A missing "des" becomes an empty string rather than null, unlike the tip getters.
        return GetData<string>(levelId, "des") ?? string.Empty;
    }

    /// <summary>
    /// Gets the level fLag position x by level identifier.
    /// </summary>
    /// <returns>The level F lag position x by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public int GetLevelFLagPosXByLevelId(int levelId)
    {
        return GetData<int>(levelId, "flagPosX");
    }

    /// <summary>
    /// Gets the level fLag position y by level identifier.
    /// </summary>
    /// <returns>The level F lag position y by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public int GetLevelFLagPosYByLevelId(int levelId)
    {
        return GetData<int>(levelId, "flagPosY");
    }

    /// <summary>
    /// Gets the level name by level identifier. The name will be shown 
    /// in the level detail page.
    /// </summary>
    /// <returns>The level name by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public string GetLevelNameByLevelId(int levelId)
    {
        return GetData<string>(levelId, "name") ?? string.Empty;
    }

    /// <summary>
    /// Gets the level count.
    /// </summary>
    /// <returns>The level count.</returns>
    public int GetLevelsCount()
    {
        return levelsConfigList.Count;
    }

    /// <summary>
    /// Gets the level's difficulty level by level identifier.
    /// </summary>
    /// <returns>The operation level by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public OperationLevel GetOperationLevelByLevelId(int levelId)
    {
        return (OperationLevel)GetData<int>(levelId, "operationLevel");
    }

    /// <summary>
    /// Gets the game's team mode by level identifier. Game mode includes 1v1, 
    /// 1vn and 2v2.
    /// </summary>
    /// <returns>The team mode by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public FWUIGameTeamMode GetTeamModeByLevelId(int levelId)
    {
        // Comparison is exact and case-sensitive.
        string tModel = GetData<string>(levelId, "teamMode");
        switch (tModel) {
            case "TM1V1":
                return FWUIGameTeamMode.TM1V1;
            case "TM1VN":
                return FWUIGameTeamMode.TM1VN;
            case "TM2V2":
                return FWUIGameTeamMode.TM2V2;
            // A missing or unknown team mode falls back to 1v1.
            default:
                return FWUIGameTeamMode.TM1V1;
        }
    }

    /// <summary>
    /// Gets whether the level unlocks a new building by level identifier.
    /// </summary>
    /// <returns>Whether the level unlocks a new building.</returns>
    /// <param name="levelId">Level identifier.</param>
    public bool GetUnlockNewBuildlingByLevelId(int levelId)
    {
        // Only the value 1 counts as true; a missing key reads as 0 and so false.
        return GetData<int>(levelId, "unlockNewBuilding") == 1 ? true : false;
    }

    /// <summary>
    /// Gets the list of achievements by level identifier. 
    /// </summary>
    /// <returns>Type of the achievements by level identifier.</returns>
    /// <param name="levelId">Level identifier.</param>
    public int[] GetAchievementsByLevelId(int levelId)
    {
        // With no "achievement" key the empty string still splits into one entry, so the result
        // has length one, never zero.
        string ts = GetData<string>(levelId, "achievement") ?? string.Empty;
        string[] achievements = ts.Split('|');
        int[] result = new int[achievements.Length];
        for (int i = 0; i < achievements.Length; i++)
        {
            result[i] = PVETools.TryParseInt(achievements[i]);
        }
        return result;
    }

    /// <summary>
    /// Gets the datat from the level config list.
    /// </summary>
    /// <returns>The datat.</returns>
    /// <param name="levelId">Level identifier.</param>
    /// <param name="key">Key.</param>
    /// <typeparam name="T">generic type.</typeparam>
    private T GetData<T>(int levelId, string key)
    {
        foreach (var v in levelsConfigList)
        {
            var map = v as Dictionary<string, object>;
            // Ids are compared as text, so a JSON number and a JSON string with the same digits
            // both match; the first matching entry that also has the key wins.
            if (map != null && map.ContainsKey("id") && map["id"].ToString() == (levelId + string.Empty) && map.ContainsKey(key))
            {
                // Convert.ChangeType turns MiniJSON's long or double into int or string, and
                // throws if the value cannot be converted, for example non-numeric text asked for
                // as int.
                return (T)(Convert.ChangeType(map[key], typeof(T)));
            }
        }

        // When no level matches or the key is absent, callers get null for strings and 0 for ints.
        return default(T);
    }

    private List<object> LoadData()
    {
        // If the resource is missing, the cast yields null and reading text throws.
        TextAsset text = Resources.Load("PVELevelConfig/PVELevelConfig") as TextAsset;
        string data = text.text;
        List<object> listIn = MiniJSON.Json.Deserialize(data) as List<object>;
        // JSON that is not a top-level array leaves the table empty rather than null.
        return listIn??new List<object>();
    }
}
