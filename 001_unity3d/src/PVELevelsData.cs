/*
 * Keeps each PVE level's locked, won and entered flags in FWPlayerPrefs and mirrors the lock state
 * in the static TotalLevels map. InitLevelsData has to run first: it takes the level count from
 * the config list and rebuilds every level from the user's pveLevelProgress. After that,
 * UpdateLevel changes one level and the count methods read the prefs back. ClearPveDatas resets
 * the prefs for every level but leaves TotalLevels as it is.
 */
using System.Collections.Generic;

public class PVELevelsData
{
    public static int _maxLevels;
    public static Dictionary<int, PVELevel> TotalLevels;

    public PVELevelsData() {
    }

    public static void InitLevelsData()
    {
        // Every loop in this class is bounded by this count; until this runs it is 0, so both
        // counts return 0 and ClearPveDatas does nothing.
        _maxLevels = PVELevelsConfig.Instance.GetLevelsCount();

        TotalLevels = new Dictionary<int, PVELevel>();
        // pveLevelProgress counts the cleared levels: with a progress of 3 and 10 levels, levels
        // 1-3 become unlocked, won and entered, levels 4-10 are locked and cleared, and level 4 is
        // then unlocked after the loop.
        int unlockCount = FWUserManager.GetInstance().GetUserData().pveLevelProgress;

        for (int levelId = 1; levelId <= _maxLevels; levelId++)
        {
            if (levelId <= unlockCount)
            {
                FWPlayerPrefs.SetLevelLockedStatus(levelId, FWPVELevelLockedStatus.UnLocked);
                FWPlayerPrefs.SetPVELevelWon(levelId);
                FWPlayerPrefs.SetPVELevelEntered(levelId);
            }
            else
            {
                FWPlayerPrefs.SetLevelLockedStatus(levelId, FWPVELevelLockedStatus.Locked);
                FWPlayerPrefs.ResetPVELevelWon(levelId);
                FWPlayerPrefs.ResetPVELevelEntered(levelId);

            }
            // The PVELevel snapshot is taken before the next level below is unlocked; its
            // TotalLevels entry is refreshed after the loop.
            PVELevel newLevel = new PVELevel(levelId, FWPlayerPrefs.GetLevelLockedStatus(levelId));
            TotalLevels.Add(levelId, newLevel);
        }

        // No extra level is opened once progress already reaches the last level.
        if(unlockCount < _maxLevels)
        {
            FWPlayerPrefs.SetLevelLockedStatus(unlockCount+1, FWPVELevelLockedStatus.UnLocked);
            TotalLevels[unlockCount+1] = new PVELevel(unlockCount+1, FWPVELevelLockedStatus.UnLocked);
        }
    }

    public static void UpdateLevel(PVELevel level)
    {
        // Only ids built by InitLevelsData are accepted; any other id is logged and ignored.
        if (!TotalLevels.ContainsKey(level.LevelId))
        {
            Logs.Log("Invalid Level ID!");
            return;
        }

        TotalLevels[level.LevelId] = level;
        FWPlayerPrefs.SetLevelLockedStatus(level.LevelId, level.LockedStatus);
    }

    /// <summary>
    /// Counts only the unbroken run from level 1: if level 5 is the first locked one it returns 4,
    /// whatever later levels hold.
    /// </summary>
    public static int GetUnlockedLevelsCount()
    {
        int maxLevels = _maxLevels;
        for (int i = 1; i <= maxLevels; ++i)
        {
            if (FWPlayerPrefs.GetLevelLockedStatus(i) == FWPVELevelLockedStatus.Locked)
            {
                return i - 1;
            }
        }
        return maxLevels;
    }

    /// <summary>
    /// Same prefix rule as the unlocked count, applied to the won flag.
    /// </summary>
    public static int GetLevelsCountWon()
    {
        int maxLevels = _maxLevels;
        for (int i = 1; i <= maxLevels; i++)
        {
            if (!GetLevelWon(i))
            {
                return i - 1;
            }
        }
        return maxLevels;
    }

    public static bool GetLevelWon(int levelId)
    {
        return FWPlayerPrefs.GetPVELevelWon(levelId);
    }

    public static void ClearPveDatas()
    {
        int maxLevels = _maxLevels;
        for (int i = 1; i <= maxLevels; i++)
        {
            FWPlayerPrefs.SetLevelLockedStatus(i, FWPVELevelLockedStatus.Locked);
            FWPlayerPrefs.ResetPVELevelWon(i);
            FWPlayerPrefs.ResetPVELevelEntered(i);
        }
        FWPlayerPrefs.ClearPVEStatisticsBackup();
    }
}
