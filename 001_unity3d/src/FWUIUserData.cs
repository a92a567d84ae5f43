using System.Collections.Generic;

/// <summary>
/// A player's profile as get_my_info (own user) or get_friends (a friend) returns it, with the
/// rules derived from it: combat power sums, level experience thresholds, the PvP gate and the
/// free-bag-space check.
/// </summary>
public class FWUIUserData : FWUserDataBase
{
    /// <summary>
    /// PvP opens once this many PVE levels are cleared.
    /// </summary>
    private const int PVP_NEED_PVE_LEVELS = 10;

    /// <summary>
    /// Experience the first level needs; every later level needs EXP_PER_LEVEL more (there is no
    /// level table in the client).
    /// </summary>
    private const int EXP_FIRST_LEVEL = 100;
    private const int EXP_PER_LEVEL = 200;

    public string deviceId;
    public string qqId;
    public int gender;
    public int changedName;
    public long createTime;
    public long serverTime;

    public int coin;
    public int diamond;
    public int level;
    public int exper;
    public int score;
    public int bagSize;
    public int ladder_level;
    public int globalRank;
    public int bestRank;
    public int ranking;

    public int totalCount;
    public int winnerCount;
    public int singledTotalCount;
    public int singledWonCount;
    public int teamTotalCount;
    public int teamWonCount;
    public int meleeTotalCount;
    public int meleeWonCount;
    public int normalTotalCount;
    public int normalWonCount;
    public int seizeTotalCount;
    public int seizeWonCount;
    public int scoreTotalCount;
    public int scoreWonCount;

    /// <summary>
    /// Stamina: power of maxPower; one point comes back every power_recover_time seconds, of which
    /// power_past_time have gone by. unlimited_power_expires is the seconds left of unlimited stamina.
    /// </summary>
    public int power;
    public int maxPower;
    public int power_past_time;
    public int power_recover_time;
    public int unlimited_power_expires;

    public int unreadMailCount;
    public int inviteAmount;
    public int sendPowerAmount;
    public int sendHeartRemainTime;
    public int limitSendPower;
    public int maxSendPower;
    public int limitReadPower;
    public int maxReadPower;

    public int pveLevelProgress;
    public int totalCombatPower;
    public long LastPetExploreTime;
    public long LastPVPWithPetTime;
    public long LastPVPInRuneMap;

    public FWPetInfoInUserData petInfo;
    public List<UIPropsItem> listBuff;
    public List<FWBuildingCombatPower> listBuildingCombatPower;
    public List<FWPetCombatPower> listPetCombatPower;
    /// <summary>
    /// Activity rewards already received, as "A" plus the activity id.
    /// </summary>
    public List<string> listReceived = new List<string>();

    /// <summary>
    /// Buildings of all three types plus the pets.
    /// </summary>
    public int CalcTotalCombatPower()
    {
        return CalcCombatPowerforBuildType(BuildType.barracks)
            + CalcCombatPowerforBuildType(BuildType.turret)
            + CalcCombatPowerforBuildType(BuildType.smithery)
            + CalcCombatPowerforPets();
    }

    public int CalcCombatPowerforBuildType(BuildType type)
    {
        int combatPower = 0;
        if (listBuildingCombatPower != null)
        {
            foreach (FWBuildingCombatPower building in listBuildingCombatPower)
            {
                if (building.BuildType == type)
                {
                    combatPower += building.CombatPower;
                }
            }
        }
        return combatPower;
    }

    public int CalcCombatPowerforPets()
    {
        int combatPower = 0;
        if (listPetCombatPower != null)
        {
            foreach (FWPetCombatPower pet in listPetCombatPower)
            {
                combatPower += pet.CombatPower;
            }
        }
        return combatPower;
    }

    /// <summary>
    /// Total experience at which the given level is complete: 100, 300, 500, ... for levels 1, 2, 3.
    /// </summary>
    public int CalcUpgradeNeedExp(int userLevel)
    {
        return EXP_FIRST_LEVEL + (userLevel - 1) * EXP_PER_LEVEL;
    }

    /// <summary>
    /// Share of the current level's experience already gained, from 0 to 1.
    /// </summary>
    public float CalcExpScale()
    {
        int levelStartExp = level > 1 ? CalcUpgradeNeedExp(level - 1) : 0;
        float scale = (exper - levelStartExp) * 1f / (CalcUpgradeNeedExp(level) - levelStartExp);
        return scale < 0 ? 0 : (scale > 1 ? 1 : scale);
    }

    public bool CanOpenPVP()
    {
        return pveLevelProgress >= PVP_NEED_PVE_LEVELS;
    }

    /// <summary>
    /// A battle needs a free bag cell: the fullest bag must hold fewer stacks than the bag size.
    /// </summary>
    public bool CanPlayGameforBagSize()
    {
        return PackageAndBuildData.GetInstance().GetCurrMaxBagSize() < bagSize;
    }

    public string GetUserLevel()
    {
        return level.ToString();
    }
}
