/*
 * Serializable record of the unlocked pet ids and the id of the pet that fights.
 */
using System.Collections.Generic;

/// <summary>
/// 用户数据中单独记录宠物相关数据
/// </summary>
[System.Serializable]
public class FWPetInfoInUserData
{
    public List<int> UnlockedPetIdList;
    public int FightingPetId;
}
