/*
 * Plain data holders for pet exploration: explore results stored per int key, with award lists
 * grouped by award type. A pet's state covers its level, element properties, active skills,
 * passive skills per level, and its digestion and exploration timers. The constructors create
 * empty dictionaries, so callers can add entries without null checks.
 */
using System;
using System.Collections.Generic;

public class PetExploreResult
{
    public PetExploreResult()
    {
        // Each award type maps to its own list. No lists are created here, so a key must be added
        // together with a list before items go in.
        Result = new Dictionary<PetExploreResultAwardType, List<FWPetMapBaseAwardItem>>();
    }

    public PetExploreResultState state { get; set; }

    /// <summary>
    /// 探索结果
    /// </summary>
    public Dictionary<PetExploreResultAwardType, List<FWPetMapBaseAwardItem>> Result { get; set; }
}



public class FWPetExploreResultRespondData
{
    public FWPetExploreResultRespondData()
    {
        Data = new Dictionary<int, PetExploreResult>();
    }

    public Dictionary<int, PetExploreResult> Data { get; set; }
}
public class FWPetCurrentState
{
    public FWPetCurrentState()
    {
        // Active passive skills hold one id per level; unlocked ones hold a list of ids per level.
        ActivedPassiveSkillIdDic = new Dictionary<FWPetPassiveSkillLevel, int>();
        UnlockedPassiveSkillDic = new Dictionary<FWPetPassiveSkillLevel, List<int>>();
    }

    public int PetId { get; set; }
    public int Exp { get; set; }
    public int Level { get; set; }
    public int PropertyFire { get; set; }
    public int PropertyWind { get; set; }
    public int PropertyWater { get; set; }
    public int ActivedCombatSkillId { get; set; }
    public int ActivedExploreSkillId { get; set; }
    public Dictionary<FWPetPassiveSkillLevel, int> ActivedPassiveSkillIdDic { get; set; }
    public Dictionary<FWPetPassiveSkillLevel, List<int>> UnlockedPassiveSkillDic { get; set; }
    
    /// <summary>
    /// 吃下宠物口粮的时间
    /// </summary>
    public DateTime EatStartTime { get; set; }

    /// <summary>
    /// 消耗时间(单位 : 秒)
    /// </summary>
    public long DigestTime { get; set; }

    /// <summary>
    /// 消化时间剩余(单位 : 秒)
    /// </summary>
    public long DigestTimeRemaining { get; set; }

    /// <summary>
    /// 开始探索时间
    /// </summary>
    public DateTime ExploreStartTime { get; set; }

    /// <summary>
    /// 探索剩余时间(单位:秒)
    /// </summary>
    public long ExploreTimeRemaining { get; set; }
    public int MapId { get; set; }
    public int CombatForce { get; set; }
}
