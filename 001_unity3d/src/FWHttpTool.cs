/*
 * Converts HTTP responses, already parsed into nested Dictionary<string, object> and List<object>
 * trees, into the game's typed objects. ConvertResult is the entry point. It builds a
 * NetWorkHttpError from the top-level code, msg, TaskId and tx_rets fields, then switches on the
 * request type to call one Convert_ method and either broadcast the result through Messenger or
 * store it with ConfigurationManager.Instance.SaveConfiguration. Most fields are read through the
 * GetDictionary, GetList, GetString, GetInt and GetLong helpers, which turn a missing key into an
 * empty container or an empty string. Growth status and pet state read configuration saved by
 * earlier responses, so those configurations must be stored first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using FWProtoPackage;
using UnityEngine;
using com.xd.FieldWarsEnterprise.Active.unity3d;

/// <summary>
/// Has only static members and keeps no fields of its own. The state it touches lives elsewhere:
/// ConfigurationManager.Instance, PVEAchievementInfo.AchievementsDictionary and whatever listens on
/// Messenger. Public converters can be called directly by other code. Inside this class, the
/// private Convert_ methods are called only from ConvertResult, and the Parse helpers only from
/// Convert_GetActive.
/// </summary>
public class FWHttpTool
{
    #region received data convert methods
    #region pve
    /// <summary>
    /// 获取刷新幸运奖励服务器返回包转换
    /// </summary>
    /// <param name="result"></param>
    public static FWLotteryRefreshRewardsRespondData Convert_RefreshRewardsRespond(Dictionary<string, object> result)
    {
        // Nothing in result is read. Callers get a default-constructed response, so its contents
        // depend only on the type's constructor.
        FWLotteryRefreshRewardsRespondData data = new FWLotteryRefreshRewardsRespondData();
        return data;
    }
    
    /// <summary>
    /// Builds the wish result from the "list" array, in which each entry carries a goods_id and a
    /// count for one candidate item.
    /// </summary>
    public static FWLotteryMakeWishRespondData Convert_MakeWishRespondData(Dictionary<string, object> result)
    {
        FWLotteryMakeWishRespondData data = new FWLotteryMakeWishRespondData();
        // GetList gives an empty list when "list" is absent and null only when the value exists
        // but is not a List<object>. The null check therefore skips only the wrong-type case.
        List<object> list = GetList(result, "list");
        if(list != null)
        {
            foreach (object obj in list)
            {
                Dictionary<string, object> dic = obj as Dictionary<string, object>;
                // The item is created before the type test. An entry that is not a dictionary
                // still yields an item, left with the default itemId and itemCount.
                FWLotteryRewardItem item = new FWLotteryRewardItem();
                if(dic != null)
                {
                    // Both fields go through GetString and TryParseInt, so numeric JSON values and
                    // numeric strings are read the same way.
                    item.itemId = GetInt(dic, "goods_id");
                    item.itemCount = GetInt(dic, "count");
                }

                // Whether Loots and its candidateItems list exist is decided by the response
                // type's constructor. If either is null, every parsed item is dropped without
                // notice.
                if(data.Loots != null && data.Loots.candidateItems != null)
                {
                    data.Loots.candidateItems.Add(item);
                }
            }
        }
        return data;
    }
    
    /// <summary>
    /// 获取幸运奖励奖池相关数据转换
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public static FWLotteryRespondRewardsAndCostsData Convert_GetLotteryRewardsLists(Dictionary<string, object> result)
    {
        // Fills the lottery pool view: scores, timers, the diamond cost of a refresh, the cost of
        // each wish tier and the prize preview of each tier.
        FWLotteryRespondRewardsAndCostsData respondRewards = new FWLotteryRespondRewardsAndCostsData();
        // All fields sit under one "list" object. Each recognised key fills its own field, so key
        // order in the response does not matter, and unknown keys fall to the default branch and
        // are ignored.
        Dictionary<string, object> dic = GetDictionary(result, "list");
        if(dic != null)
        {
            foreach (KeyValuePair<string, object> item in dic)
            {
                switch (item.Key)
                {
                    case "score":
                        // Values go through ToString before parsing, so both numeric and string
                        // JSON values are accepted. A key present with a null value makes ToString
                        // throw NullReferenceException, and this method does not catch it.
                        respondRewards.CurrentScore = PVETools.TryParseInt(item.Value.ToString());
                        break;
                    case "full_score":
                        respondRewards.CurrentMaxScore = PVETools.TryParseInt(item.Value.ToString());
                        break;
                    case "free_coin_need_time":
                        // The free-coin wait, next auto refresh and server time are parsed as long
                        // rather than int, unlike the scores above.
                        respondRewards.freeCoinWaittingTime = PVETools.TryParseLong(item.Value.ToString());
                        break;
                    case "next_auto_refresh_time":
                        respondRewards.nextAutoRefrshTimeStamp = PVETools.TryParseLong(item.Value.ToString());
                        break;
                    case "server_time":
                        respondRewards.serverTimeStamp = PVETools.TryParseLong(item.Value.ToString());
                        break;
                    case "refresh_need":
                        Dictionary<string, object> refreshNeedDic = item.Value as Dictionary<string, object>;
                        // Only a goods_id whose text is exactly "-1" fills nextDiamondCost. Any
                        // other goods id, or a refresh_need that is not an object, leaves the cost
                        // at its default.
                        if(refreshNeedDic != null && GetString(refreshNeedDic, "goods_id") == "-1")                     //这个字段现在只能是钻石
                        {
                            respondRewards.nextDiamondCost = GetInt(refreshNeedDic, "count");
                        }
                        break;
                    case "lottery_channel":
                        Dictionary<string, object> lotteryChaChannelDic = item.Value as Dictionary<string, object>;
                        if(lotteryChaChannelDic != null)
                        {
                            // Each child key of lottery_channel is a wish tier. One cost entry is
                            // produced for each tier name that is recognised.
                            foreach (KeyValuePair<string, object> subItem in lotteryChaChannelDic) 
                            {
                                FWLotteryWishItemCostData costItem = new FWLotteryWishItemCostData();
                                switch (subItem.Key)
                                {
                                    case "elementary":
                                        // kind1, kind2 and kind3 follow the tier order elementary,
                                        // intermediate, deluxe.
                                        costItem.WishKind = LotteryWishKind.kind1;
                                        break;
                                    case "intermediate":
                                        costItem.WishKind = LotteryWishKind.kind2;
                                        break;
                                    case "deluxe":
                                        costItem.WishKind = LotteryWishKind.kind3;
                                        break;
                                    default:
                                        // A continue inside a switch that sits in a loop moves on
                                        // to the next foreach iteration. A tier other than the
                                        // three names is therefore skipped, and no cost entry is
                                        // added for it.
                                        continue;
                                }
                                // A tier whose value is not a dictionary still adds a cost, with
                                // only WishKind set and the item fields at their defaults.
                                Dictionary<string, object> chaDic = subItem.Value as Dictionary<string, object>;
                                if(chaDic != null)
                                {
                                    costItem.itemId = GetInt(chaDic, "goods_id");
                                    costItem.itemCount = GetInt(chaDic, "count");
                                }

                                // As with Loots above, WishesCosts and its Costs list come from
                                // the constructor. A null container drops the entry.
                                if(respondRewards.WishesCosts != null && respondRewards.WishesCosts.Costs != null)
                                {
                                    respondRewards.WishesCosts.Costs.Add(costItem);
                                }
                            }
                        }
                        break;
                    case "present_prize_list":
                        Dictionary<string, object> rewardsDic = item.Value as Dictionary<string, object>;
                        if(rewardsDic != null)
                        {
                            foreach (KeyValuePair<string, object> subItem in rewardsDic) 
                            {
                                // Uses the same tier names as lottery_channel, but maps them into
                                // LotteryRewardLevel for the prize preview instead of
                                // LotteryWishKind.
                                FWLotteryRewardItem reward = new FWLotteryRewardItem();
                                switch (subItem.Key)
                                {
                                case "elementary":
                                    reward.lotteryLevel = LotteryRewardLevel.level1;
                                    break;
                                case "intermediate":
                                    reward.lotteryLevel = LotteryRewardLevel.level2;
                                    break;
                                case "deluxe":
                                    reward.lotteryLevel = LotteryRewardLevel.level3;
                                    break;
                                default:
                                    // Unknown prize tiers are skipped the same way as in the cost
                                    // loop, through continue.
                                    continue;
                                }
                                Dictionary<string, object> chaDic = subItem.Value as Dictionary<string, object>;
                                if(chaDic != null)
                                {
                                    reward.itemId = GetInt(chaDic, "goods_id");
                                    reward.itemCount = GetInt(chaDic, "count");
                                }

                                // Rewards and its candidateItems are guarded like the cost list; a
                                // null container drops the reward.
                                if(respondRewards.Rewards != null && respondRewards.Rewards.candidateItems != null)
                                {
                                    respondRewards.Rewards.candidateItems.Add(reward);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        return respondRewards;
    }

    #endregion
    #region Pet
    /// <summary>
    /// 获取宠物探险返回包转换
    /// </summary>
    /// <param name="result"></param>
    public static FWPetExploreResultRespondData Convert_GetPetExploreResultData(Dictionary<string, object> result)
    {
        // Builds one PetExploreResult per pet under "list". Each pet key carries an explore_state
        // and an award object; the award's children are lists of goods_id and count pairs, grouped
        // by award type.
        FWPetExploreResultRespondData data = new FWPetExploreResultRespondData();
        Dictionary<string, object> dic = GetDictionary(result, "list");
        if(dic != null)
        {
            foreach (KeyValuePair<string, object> item in dic)
            {
                // The pet key loses its first character before parsing. A key shorter than two
                // characters gives id 0.
                int petID = GetIdBySubString(item.Key);
                Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                // The enum cast accepts any integer, including values that have no named member in
                // PetExploreResultState. A pet value that is not a dictionary leaves subDic null,
                // and GetInt then throws when it calls ContainsKey on it.
                PetExploreResultState state = (PetExploreResultState)GetInt(subDic, "explore_state");
                PetExploreResult explore = new PetExploreResult();
                explore.state = state;
                // A missing award key gives an empty dictionary and so no award groups. An award
                // value that is not a dictionary gives null, and the foreach below then throws
                // NullReferenceException.
                Dictionary<string, object> awardDic = GetDictionary(subDic, "award");
                foreach (KeyValuePair<string, object> subItem in awardDic) 
                {
                    // Award keys other than base_award, fall_treasure_award and direct_award keep
                    // this Basic default.
                    PetExploreResultAwardType awardType = PetExploreResultAwardType.Basic;
                    if(subItem.Key == "base_award")
                    {
                        awardType = PetExploreResultAwardType.Basic;
                    }
                    else if(subItem.Key == "fall_treasure_award")
                    {
                        awardType = PetExploreResultAwardType.FallTreasure;
                    }
					else if(subItem.Key == "direct_award")
					{
						awardType = PetExploreResultAwardType.DirectAward;
					}
                    // A group whose value is not a list still records an empty item list under its
                    // award type.
                    List<object> list = subItem.Value as List<object>;
                    List<FWPetMapBaseAwardItem> itemList = new List<FWPetMapBaseAwardItem>();
                    if(list != null)
                    {
                        foreach (object subObj in list) 
                        {
                            // Each record must be an object. A non-object element leaves record
                            // null, and the GetInt calls in the initializer throw.
                            Dictionary<string, object> record = subObj as Dictionary<string, object>;
                            FWPetMapBaseAwardItem award = new FWPetMapBaseAwardItem()
                            {
                                GoodsId = GetInt(record, "goods_id"),
                                Count = GetInt(record, "count"),
                            };
                            itemList.Add(award);
                        }
                    }
                    // Result is keyed by award type. Two award keys that resolve to the same type,
                    // such as two unrecognised keys, make Add throw ArgumentException.
                    explore.Result.Add(awardType, itemList);
                }
                // Data.Add also throws if two pet keys reduce to the same id, for example keys
                // that differ only in their first character.
                data.Data.Add(petID, explore);
            }
        }
        return data;
    }
    
    public static FWChangePetEfficiencyRespondData Convert_ChangePetEfficiency(Dictionary<string, object> result)
    {
        // result is not read. The response carries only what the FWChangePetEfficiencyRespondData
        // constructor sets.
        FWChangePetEfficiencyRespondData data = new FWChangePetEfficiencyRespondData();
        return data;
    }
    
    public static FWUnlockPetEfficiencyRespondData Convert_UnlockPetEfficiency(Dictionary<string, object> result)
    {
        // result is ignored here too. The caller receives a freshly constructed unlock response.
        FWUnlockPetEfficiencyRespondData data = new FWUnlockPetEfficiencyRespondData();
        return data;
    }
    
    public static FWSelectPetGotoFightRespondData Convert_SelectPetFight(Dictionary<string, object> result)
    {
        // result is ignored. Only a default FWSelectPetGotoFightRespondData is returned.
        FWSelectPetGotoFightRespondData data = new FWSelectPetGotoFightRespondData();
        return data;
    }
    
    public static FWPetExploreRespondData Convert_PetExplore(Dictionary<string, object> result)
    {
        // The empty object initializer sets nothing, so this is the same as a plain construction,
        // and result is ignored.
        FWPetExploreRespondData data = new FWPetExploreRespondData(){

        };
        return data;
    }
    
    public static FWFeedPetRespondData Convert_FeedPet(Dictionary<string, object> result)
    {
        // pet_id and upgrade come straight from the top level of result. The pet's full state is
        // read from the nested pet_info object below. The pet id drops its first character, like
        // every other prefixed id in this class.
        FWFeedPetRespondData data = new FWFeedPetRespondData()
        {
            PetId = GetIdBySubString(GetString(result, "pet_id")),
            CanUpgrade = PVETools.TryParseBool(GetString(result, "upgrade")),
        };

        // Captured once so that the digestion and exploration countdowns are both measured against
        // the same server instant.
        DateTime serverTime = PVETools.GetDateTimeByStamp(GetString(result, "server_time"));

        // A missing pet_info gives an empty dictionary. That still enters this block and yields
        // fields parsed from empty strings; only a non-dictionary pet_info skips the block.
        Dictionary<string, object> subDic = GetDictionary(result, "pet_info");
        if(subDic != null)
        {
            // experience and level are copied as integers. The three property fields hold the
            // fire, water and wind values in the order the response names them.
            data.Exp = GetInt(subDic, "experience");
            data.Level = GetInt(subDic, "level");
            data.PropertyFire = GetInt(subDic, "property_fire");
            data.PropertyWater = GetInt(subDic, "property_water");
            data.PropertyWind = GetInt(subDic, "property_wind");
            // fight_form and explore_form hold prefixed skill ids, and GetIdBySubString drops
            // their first character.
            data.ActivedCombatSkillId = GetIdBySubString(GetString(subDic, "fight_form"));
            data.ActivedExploreSkillId = GetIdBySubString(GetString(subDic, "explore_form"));

            // efficiency_addition maps each passive tier to the one skill active in it. Each tier
            // key appears at most once in a JSON object, so the Add calls meet no duplicate unless
            // the constructor already filled the dictionary.
            Dictionary<string, object> additionDic = GetDictionary(subDic, "efficiency_addition");
            if(additionDic != null)
            {
                foreach (KeyValuePair<string, object> item in additionDic) 
                {
                    // ToString is called on the value before the tier is matched. A null value
                    // therefore throws even when its tier key is unrecognised.
                    int id = GetIdBySubString(item.Value.ToString());
                    switch (item.Key)
                    {
                        case "elementary":
                            // The three tier names map one-to-one onto the FWPetPassiveSkillLevel
                            // members, and unrecognised tier names add nothing.
                            data.ActivedPassiveSkillIdDic.Add(FWPetPassiveSkillLevel.Elementary, id);
                            break;
                        case "intermediate":
                            data.ActivedPassiveSkillIdDic.Add(FWPetPassiveSkillLevel.Intermediate, id);
                            break;
                        case "deluxe":
                            data.ActivedPassiveSkillIdDic.Add(FWPetPassiveSkillLevel.Deluxe, id);
                            break;
                        default:
                            break;
                    }
                }
            }

            // efficiency_unlocked maps each tier to a list of unlocked skill ids. The id list is
            // built before the tier is matched, so a list under an unknown tier is parsed and then
            // dropped.
            Dictionary<string, object> unlockDic = GetDictionary(subDic, "efficiency_unlocked");
            if(unlockDic != null)
            {
                foreach (KeyValuePair<string, object> item in unlockDic) 
                {
                    List<object> list = item.Value as List<object>;
                    if(list != null)
                    {
                        List<int> idList = new List<int>();
                        foreach (object obj in list) 
                        {
                            // Every element is converted through ToString and stripped of its
                            // first character. A null element would throw here.
                            int id = GetIdBySubString(obj.ToString());
                            idList.Add(id);
                        }

                        switch (item.Key)
                        {
                            case "elementary":
                                data.UnlockedPassiveSkillDic.Add(FWPetPassiveSkillLevel.Elementary, idList);
                                break;
                            case "intermediate":
                                data.UnlockedPassiveSkillDic.Add(FWPetPassiveSkillLevel.Intermediate, idList);
                                break;
                            case "deluxe":
                                data.UnlockedPassiveSkillDic.Add(FWPetPassiveSkillLevel.Deluxe, idList);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // explore_location also carries a one-character prefix. An empty location gives map id
            // 0, which the map lookup below treats as not exploring.
            data.MapId = GetIdBySubString(GetString(subDic, "explore_location"));
            // The begin and need times are converted separately: eat_begin_time becomes a DateTime
            // through PVETools.GetDateTimeByStamp, and eat_need_time stays a duration in seconds.
            data.EatStartTime = PVETools.GetDateTimeByStamp(GetString(subDic, "eat_begin_time"));
            data.DigestTime = PVETools.TryParseLong(GetString(subDic, "eat_need_time"));
            // Elapsed seconds since feeding, computed as the difference from server time and
            // rounded to a whole second through Mathf.RoundToInt on a float.
            long passedDigestionTime = Mathf.RoundToInt((float)serverTime.Subtract(data.EatStartTime).TotalSeconds);
            long digestionTimeRemaining = data.DigestTime - passedDigestionTime;
            // Example: eat_need_time 600 with eating begun 150 seconds before server_time leaves
            // 600 - 150 = 450. With 700 seconds elapsed the difference is -100, and the clamp
            // reports 0.
            data.DigestTimeRemaining = digestionTimeRemaining > 0 ? digestionTimeRemaining : 0;
            data.ExploreStartTime = PVETools.GetDateTimeByStamp(GetString(subDic, "explore_begin_time"));
            // Exploration time needs the map's cycle length from the stored pet configuration, so
            // the GetPetConfig response must have been saved before this runs.
            FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
            // A map id missing from the configuration, including 0 for a pet with no explore
            // location, reports no exploration time left.
            if(petConfig.Map.ContainsKey(data.MapId))
            {
                long passedExploreTime = Mathf.RoundToInt((float)serverTime.Subtract(data.ExploreStartTime).TotalSeconds);
                // CircleTime is read from explore_map's cycle_time when the pet configuration is
                // converted.
                long circleTimeNeeded = petConfig.GetMapById(data.MapId).CircleTime;
                long exploreTimeRemaining = circleTimeNeeded - passedExploreTime;
                // Example: a map with CircleTime 3600 explored for 1000 seconds leaves 2600. Past
                // 3600 seconds the value clamps to 0.
                data.ExploreTimeRemaining = exploreTimeRemaining > 0 ? exploreTimeRemaining : 0;
            }
            else
            {
                data.ExploreTimeRemaining = 0;
            }
        }
        return data;
    }
    
    public static Dictionary<int, FWPetCurrentState> Convert_GetPetInfo(Dictionary<string, object> result)
    {
        // Builds the state of every pet under "list", keyed by pet id. The whole body is in a try
        // block whose catch discards the exception, so a malformed pet ends parsing and the caller
        // receives the pets added up to that point.
        Dictionary<int, FWPetCurrentState> dic = new Dictionary<int, FWPetCurrentState>();
        try {
            // One server time serves the countdowns of every pet in this response.
            DateTime serverTime = PVETools.GetDateTimeByStamp(GetString(result, "server_time"));
            Dictionary<string, object> data = GetDictionary(result, "list");
            if(data != null) 
            {
                foreach (KeyValuePair<string, object> item in data) 
                {
                    int petId = GetIdBySubString(item.Key);
                    // If two keys reduce to the same id, the first one read wins and later ones
                    // are ignored, so Add below cannot collide.
                    if(!dic.ContainsKey(petId))
                    {
                        // A pet value that is not an object is skipped without an entry.
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            // The fields mirror those read by Convert_FeedPet, and combat_force is
                            // added further down.
                            FWPetCurrentState state = new FWPetCurrentState()
                            {
                                PetId = petId,
                                Exp = GetInt(subDic, "experience"),
                                Level = GetInt(subDic, "level"),
                                PropertyFire = GetInt(subDic, "property_fire"),
                                PropertyWater = GetInt(subDic, "property_water"),
                                PropertyWind = GetInt(subDic, "property_wind"),
                                ActivedCombatSkillId = GetIdBySubString(GetString(subDic, "fight_form")),
                                ActivedExploreSkillId = GetIdBySubString(GetString(subDic, "explore_form")),
                            };

                            // The active passive skill per tier is parsed exactly as in
                            // Convert_FeedPet, and unknown tier names are ignored.
                            Dictionary<string, object> additionDic = GetDictionary(subDic, "efficiency_addition");
                            if(additionDic != null)
                            {
                                foreach (KeyValuePair<string, object> subItem in additionDic) 
                                {
                                    int id = GetIdBySubString(subItem.Value.ToString());
                                    switch (subItem.Key)
                                    {
                                        case "elementary":
                                            state.ActivedPassiveSkillIdDic.Add(FWPetPassiveSkillLevel.Elementary, id);
                                            break;
                                        case "intermediate":
                                            state.ActivedPassiveSkillIdDic.Add(FWPetPassiveSkillLevel.Intermediate, id);
                                            break;
                                        case "deluxe":
                                            state.ActivedPassiveSkillIdDic.Add(FWPetPassiveSkillLevel.Deluxe, id);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }

                            // Unlocked skill lists per tier follow the Convert_FeedPet rules. A
                            // non-list value is skipped, and a list under an unknown tier is
                            // parsed but not stored.
                            Dictionary<string, object> unlockDic = GetDictionary(subDic, "efficiency_unlocked");
                            if(unlockDic != null)
                            {
                                foreach (KeyValuePair<string, object> subItem in unlockDic) 
                                {
                                    List<object> list = subItem.Value as List<object>;
                                    if(list != null)
                                    {
                                        List<int> idList = new List<int>();
                                        foreach (object obj in list) 
                                        {
                                            int id = GetIdBySubString(obj.ToString());
                                            idList.Add(id);
                                        }

                                        switch (subItem.Key)
                                        {
                                            case "elementary":
                                                state.UnlockedPassiveSkillDic.Add(FWPetPassiveSkillLevel.Elementary, idList);
                                                break;
                                            case "intermediate":
                                                state.UnlockedPassiveSkillDic.Add(FWPetPassiveSkillLevel.Intermediate, idList);
                                                break;
                                            case "deluxe":
                                                state.UnlockedPassiveSkillDic.Add(FWPetPassiveSkillLevel.Deluxe, idList);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }

                            string exploreLocation = GetString(subDic, "explore_location");
                            // An empty explore_location is handled explicitly and yields map id 0.
                            // GetIdBySubString would also give 0 for an empty string.
                            if(exploreLocation.Length == 0)
                            {
                                state.MapId = 0;
                            }
                            else
                            {
                                state.MapId = GetIdBySubString(GetString(subDic, "explore_location"));
                            }
                            
                            state.EatStartTime = PVETools.GetDateTimeByStamp(GetString(subDic, "eat_begin_time"));
                            state.DigestTime = PVETools.TryParseLong(GetString(subDic, "eat_need_time"));
                            // Same digestion countdown as Convert_FeedPet: eat_need_time minus the
                            // rounded elapsed seconds, clamped at 0.
                            long passedDigestionTime = Mathf.RoundToInt((float)serverTime.Subtract(state.EatStartTime).TotalSeconds);
                            long digestionTimeRemaining = state.DigestTime - passedDigestionTime;
                            state.DigestTimeRemaining = digestionTimeRemaining > 0 ? digestionTimeRemaining : 0;
                            state.ExploreStartTime = PVETools.GetDateTimeByStamp(GetString(subDic, "explore_begin_time"));
                            FWPetConfig petConfig = ConfigurationManager.Instance.PetConfig;
                            // Depends on the saved pet configuration in the same way as
                            // Convert_FeedPet. Unknown or zero map ids report 0 seconds left.
                            if(petConfig.Map.ContainsKey(state.MapId))
                            {
                                long passedExploreTime = Mathf.RoundToInt((float)serverTime.Subtract(state.ExploreStartTime).TotalSeconds);
                                long circleTimeNeeded = petConfig.GetMapById(state.MapId).CircleTime;
                                long exploreTimeRemaining = circleTimeNeeded - passedExploreTime;
                                state.ExploreTimeRemaining = exploreTimeRemaining > 0 ? exploreTimeRemaining : 0;
                            }
                            else
                            {
                                state.ExploreTimeRemaining = 0;
                            }
                            // combat_force is read only by this converter; the feed response does
                            // not fill it.
                            state.CombatForce = GetInt(subDic, "combat_force");
                            
                            dic.Add(petId, state);
                        }
                    }
                }
            }
        } catch (Exception) {

        }
        return dic;
    }
    #region Pet config data
    /// <summary>
    /// 获取宠物部分配置信息
    /// </summary>
    /// <param name="result">Java Api返回的Dic数据</param>
    /// <returns></returns>
    private static FWPetConfig Convert_GetPetConfig(Dictionary<string, object> result)
    {
        // Reads the pet configuration in eight sections: base info, experience per level, combat
        // skills, explore skills, passive skills, explore maps, per-level property gains and pet
        // food. The catch logs the message and returns the config filled up to the failing
        // section, so a bad entry drops everything parsed after it.
        FWPetConfig dic = new FWPetConfig();
        try {
            // Set before any parsing, so a config returned after a caught exception still carries
            // its type.
            dic.ConfigType = FWConfigurationType.PetConfig;
            Dictionary<string, object> baseInfoDic = GetDictionary(result, "base");
            if(baseInfoDic != null) 
            {
                foreach (KeyValuePair<string, object> item in baseInfoDic)
                {
                    // Base info keys are prefixed pet ids. When two keys strip to the same id, the
                    // first entry is kept.
                    int id = GetIdBySubString(item.Key);
                    if(!dic.PetBaseInfo.ContainsKey(id))
                    {
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            FWPetBaseInfo info = new FWPetBaseInfo()
                            {
                                PetId = id,
                                NameId = GetString(subDic, "name_id"),
                                Name = GetString(subDic, "name"),
                                Kind = GetString(subDic, "kind_label"),
                                Race = GetString(subDic, "race"),
                                Description = GetString(subDic, "desc"),
                            };
                            // The base info holds only text fields: name id, name, kind label,
                            // race and description.
                            dic.PetBaseInfo.Add(id, info);
                        }
                    }
                }
            }

            // experience2level maps a prefixed level key to an integer experience value for that
            // level.
            Dictionary<string, object> expNeededList = GetDictionary(result, "experience2level");
            if(expNeededList != null)
            {
                foreach (KeyValuePair<string, object> item in expNeededList)
                {
                    // The first occurrence of each level wins, as in the other sections.
                    int level = GetIdBySubString(item.Key);
                    if(!dic.ExpNeededToUpgrade.ContainsKey(level))
                    {
                        dic.ExpNeededToUpgrade.Add(level, PVETools.TryParseInt(item.Value.ToString()));
                    }
                }
            }

            // fight_skill is nested three levels deep: prefixed pet id, then prefixed skill id,
            // then the skill's own fields and lists.
            Dictionary<string, object> combatSkillDic = GetDictionary(result, "fight_skill");
            if(combatSkillDic != null)
            {
                foreach (KeyValuePair<string, object> item in combatSkillDic)
                {
                    int petId = GetIdBySubString(item.Key);
                    if(!dic.CombatSkill.ContainsKey(petId))
                    {
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            // A fresh skill dictionary per pet. Duplicate skill ids inside one pet
                            // keep the first skill.
                            Dictionary<int, FWPetSkillItem> combatSkillItemDic = new Dictionary<int, FWPetSkillItem>();
                            foreach (KeyValuePair<string, object> subItem in subDic)
                            {
                                int skillId = GetIdBySubString(subItem.Key);
                                if(!combatSkillItemDic.ContainsKey(skillId))
                                {
                                    Dictionary<string, object> skillDic = subItem.Value as Dictionary<string, object>;
                                    if(skillDic != null)
                                    {
                                        FWPetSkillItem skillItem = new FWPetSkillItem()
                                        {
                                            Name = GetString(skillDic, "name"),
                                            Description = GetString(skillDic, "desc"),
                                            SkillId = skillId,
                                        };
                                        // Each unlock_need entry pairs a type name with a
                                        // threshold and becomes one unlock condition.
                                        List<object> needList = GetList(skillDic, "unlock_need");
                                        if(needList != null)
                                        {
                                            foreach (object obj in needList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetUnlockCondition unlockCondition = new FWPetUnlockCondition();
                                                    string type = GetString(objDic, "type");
                                                    // An unrecognised type, including an empty one,
                                                    // falls back to Level. An unknown condition is
                                                    // therefore treated as a level requirement with the
                                                    // given threshold.
                                                    switch (type)
                                                    {
                                                        case "level":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                            break;
                                                        case "property_fire":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyFire;
                                                            break;
                                                        case "property_wind":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWind;
                                                            break;
                                                        case "property_water":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWater;
                                                            break;
                                                        case "combat_force":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PetCombatForce;
                                                            break;
                                                        default:
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                            break;
                                                    }
                                                    unlockCondition.CountNeeded = GetInt(objDic, "threshold");
                                                    skillItem.UnlockConditionList.Add(unlockCondition);
                                                }
                                            }
                                        }
                                        // unlock_consume lists the goods and counts spent to
                                        // unlock the skill.
                                        List<object> consumeList = GetList(skillDic, "unlock_consume");
                                        if(consumeList != null)
                                        {
                                            foreach (object obj in consumeList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetSkillUnlockCost unlockCost = new FWPetSkillUnlockCost()
                                                    {
                                                        GoodsId = GetInt(objDic, "goods_id"),
                                                        CountNeeded = GetInt(objDic, "count"),
                                                    };
                                                    skillItem.UnlockCostList.Add(unlockCost);
                                                }
                                            }
                                        }
                                        // For combat skills, each efficiency entry describes a
                                        // damage effect: its stunt type, how many buildings it
                                        // touches, the soldiers killed per building and its
                                        // duration.
                                        List<object> additionList = GetList(skillDic, "efficiency_addition");
                                        if(additionList != null)
                                        {
                                            foreach (object obj in additionList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetCombatSkillImpact skillImpact = new FWPetCombatSkillImpact();
                                                    string pet_add_type = GetString(objDic, "stunt_type");
                                                    // Only fire and cold_air are mapped. Other stunt
                                                    // types leave DamangeType at its default value.
                                                    switch (pet_add_type)
                                                    {
                                                        case "fire":
                                                            skillImpact.DamangeType = FWPetCombatSkillDamageType.Fire;
                                                            break;
                                                        case "cold_air":
                                                            skillImpact.DamangeType = FWPetCombatSkillDamageType.ColdAir;
                                                            break;
                                                    }
                                                    skillImpact.BuildingCountAffected = GetInt(objDic, "relate_to_building");
                                                    skillImpact.SoldierCountBeSkilledPerBuilding = GetInt(objDic, "prebuilding_kill_soldiers");
                                                    skillImpact.TotalTime = GetInt(objDic, "time_validity");
                                                    List<object> buildingList = GetList(objDic, "relate_building_type");
                                                    if(buildingList != null)
                                                    {
                                                        // Building names map to TowerType: smithery to
                                                        // TechnologyTower, turret to AttackTower and
                                                        // barracks to ProducationTower. The Contains checks
                                                        // keep each type at most once even if the list
                                                        // repeats a name, and unknown names are ignored.
                                                        foreach (object obj1 in buildingList)
                                                        {
                                                            string buildingType = obj1.ToString();
                                                            switch (buildingType)
                                                            {
                                                                case "smithery":
                                                                    if(!skillImpact.BuildingTypeAffected.Contains(TowerType.TechnologyTower))
                                                                    {
                                                                        skillImpact.BuildingTypeAffected.Add(TowerType.TechnologyTower);
                                                                    }
                                                                    break;
                                                                case "turret":
                                                                    if(!skillImpact.BuildingTypeAffected.Contains(TowerType.AttackTower))
                                                                    {
                                                                        skillImpact.BuildingTypeAffected.Add(TowerType.AttackTower);
                                                                    }
                                                                    break;
                                                                case "barracks":
                                                                    if(!skillImpact.BuildingTypeAffected.Contains(TowerType.ProducationTower))
                                                                    {
                                                                        skillImpact.BuildingTypeAffected.Add(TowerType.ProducationTower);
                                                                    }
                                                                    break;
                                                                default:
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                    skillItem.SkillImpactList.Add(skillImpact);
                                                }
                                            }
                                        }  
                                        // The skill is stored only after all three of its lists
                                        // have been read.
                                        combatSkillItemDic.Add(skillId, skillItem);
                                    }
                                }
                            }
                            // Each pet's skills are added as one complete dictionary once they are
                            // all parsed.
                            dic.CombatSkill.Add(petId, combatSkillItemDic);
                        }
                    }
                }
            }

            // explore_skill uses the same pet, then skill, then fields nesting as fight_skill.
            // Only the efficiency entries differ.
            Dictionary<string, object> exploreSkillDic = GetDictionary(result, "explore_skill");
            if(exploreSkillDic != null)
            {
                foreach (KeyValuePair<string, object> item in exploreSkillDic)
                {
                    int petId = GetIdBySubString(item.Key);
                    if(!dic.ExploreSkill.ContainsKey(petId))
                    {
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            Dictionary<int, FWPetSkillItem> exploreSkillItemDic = new Dictionary<int, FWPetSkillItem>();
                            foreach (KeyValuePair<string, object> subItem in subDic)
                            {
                                int skillId = GetIdBySubString(subItem.Key);
                                if(!exploreSkillItemDic.ContainsKey(skillId))
                                {
                                    Dictionary<string, object> skillDic = subItem.Value as Dictionary<string, object>;
                                    if(skillDic != null)
                                    {
                                        FWPetSkillItem skillItem = new FWPetSkillItem()
                                        {
                                            Name = GetString(skillDic, "name"),
                                            Description = GetString(skillDic, "desc"),
                                            SkillId = skillId,
                                        };
                                        List<object> needList = GetList(skillDic, "unlock_need");
                                        if(needList != null)
                                        {
                                            foreach (object obj in needList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetUnlockCondition unlockCondition = new FWPetUnlockCondition();
                                                    string type = GetString(objDic, "type");
                                                    switch (type)
                                                    {
                                                        case "level":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                            break;
                                                        case "property_fire":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyFire;
                                                            break;
                                                        case "property_wind":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWind;
                                                            break;
                                                        case "property_water":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWater;
                                                            break;
                                                        case "combat_force":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PetCombatForce;
                                                            break;
                                                        default:
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                            break;
                                                    }
                                                    unlockCondition.CountNeeded = GetInt(objDic, "threshold");
                                                    skillItem.UnlockConditionList.Add(unlockCondition);
                                                }
                                            }
                                        }
                                        List<object> consumeList = GetList(skillDic, "unlock_consume");
                                        if(consumeList != null)
                                        {
                                            foreach (object obj in consumeList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetSkillUnlockCost unlockCost = new FWPetSkillUnlockCost()
                                                    {
                                                        GoodsId = GetInt(objDic, "goods_id"),
                                                        CountNeeded = GetInt(objDic, "count"),
                                                    };
                                                    skillItem.UnlockCostList.Add(unlockCost);
                                                }
                                            }
                                        }
                                        List<object> additionList = GetList(skillDic, "efficiency_addition");
                                        if(additionList != null)
                                        {
                                            foreach (object obj in additionList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    // Explore skill effects read more fields than combat
                                                    // ones: impact type, count type, value, base and top
                                                    // additions, a property, a duration, a description,
                                                    // an affected map type and extra drops.
                                                    FWPetExploreSkillImpact skillImpact = new FWPetExploreSkillImpact();
                                                    string addition_type = GetString(objDic, "addition_type");
                                                    // An unmatched addition_type, value_type,
                                                    // special_property or influence_map_type leaves the
                                                    // related field at its default instead of failing.
                                                    switch (addition_type)
                                                    {
                                                        case "fall_treasure":
                                                            skillImpact.ImpactType = FWPetExploreSkillImpactType.FallTreasure;
                                                            break;
                                                        case "explore_time":
                                                            skillImpact.ImpactType = FWPetExploreSkillImpactType.ExploreTime;
                                                            break;
                                                        case "basic_award":
                                                            skillImpact.ImpactType = FWPetExploreSkillImpactType.BasicAward;
                                                            break;
                                                        case "fall_treasure_from_skill":
                                                            skillImpact.ImpactType = FWPetExploreSkillImpactType.FallTreasureFromSkill;
                                                            break;
                                                    }
                                                    string value_type = GetString(objDic, "value_type");
                                                    switch (value_type)
                                                    {
                                                        case "quantity":
                                                            skillImpact.CountType = FWPetCountType.Quantity;
                                                            break;
                                                        case "percent":
                                                            skillImpact.CountType = FWPetCountType.Percent;
                                                            break;
                                                    }
                                                    skillImpact.Count = GetInt(objDic, "value");
                                                    skillImpact.BaseAddition = GetInt(objDic, "base");
                                                    skillImpact.TopAddition = GetInt(objDic, "top");
                                                    string special_property = GetString(objDic, "special_property");
                                                    switch (special_property)
                                                    {
                                                        case "property_fire":
                                                            skillImpact.PropertyType = FWPetPropertyType.Fire;
                                                            break;
                                                        case "property_wind":
                                                            skillImpact.PropertyType = FWPetPropertyType.Wind;
                                                            break;
                                                        case "property_water":
                                                            skillImpact.PropertyType = FWPetPropertyType.Water;
                                                            break;
                                                    }
                                                    skillImpact.TimeValidity = GetInt(objDic, "time_validity");
                                                    skillImpact.Desc = GetString(objDic, "desc");
                                                    string influence_map_type = GetString(objDic, "influence_map_type");
                                                    // Four map names are recognised, and the text "-1"
                                                    // is mapped to FWPetMapType.All.
                                                    switch (influence_map_type)
                                                    {
                                                        case "boscage":
                                                            skillImpact.AffectedMapType = FWPetMapType.Boscage;
                                                            break;
                                                        case "water":
                                                            skillImpact.AffectedMapType = FWPetMapType.Water;
                                                            break;
                                                        case "valley":
                                                            skillImpact.AffectedMapType = FWPetMapType.Valley;
                                                            break;
                                                        case "desert":
                                                            skillImpact.AffectedMapType = FWPetMapType.Desert;
                                                            break;
                                                        case "-1":
                                                            skillImpact.AffectedMapType = FWPetMapType.All;
                                                            break;
                                                    }
                                                    // Extra drops granted by the skill are read as
                                                    // goods_id and count pairs.
                                                    List<object> fallTreasureList = GetList(objDic, "fall_treasure_from_skill");
                                                    if(fallTreasureList != null)
                                                    {
                                                        foreach (object obj1 in fallTreasureList)
                                                        {
                                                            Dictionary<string, object> subObjDic = obj1 as Dictionary<string, object>;
                                                            if(subObjDic != null)
                                                            {
                                                                FWPetMapBaseAwardItem awardItem = new FWPetMapBaseAwardItem()
                                                                {
                                                                    GoodsId = GetInt(subObjDic, "goods_id"),
                                                                    Count = GetInt(subObjDic, "count"),
                                                                };
                                                                skillImpact.AwardList.Add(awardItem);
                                                            }
                                                        }
                                                    }
                                                    skillItem.SkillImpactList.Add(skillImpact);
                                                }
                                            }
                                        }
                                        exploreSkillItemDic.Add(skillId, skillItem);
                                    }
                                }
                            }
                            // Stored under the pet id only when the skill object parsed, like the
                            // combat section.
                            dic.ExploreSkill.Add(petId, exploreSkillItemDic);
                        }
                    }
                }
            }

            // efficiency_addition here is keyed by passive tier, not by pet: tier, then prefixed
            // skill id, then the skill's fields.
            Dictionary<string, object> passiveSkillDic = GetDictionary(result, "efficiency_addition");
            if(passiveSkillDic != null)
            {
                foreach (KeyValuePair<string, object> item in passiveSkillDic)
                {
                    // An unknown tier key keeps default(FWPetPassiveSkillLevel), the enum's zero
                    // value. Several unknown tiers therefore collapse onto one level, and with the
                    // ContainsKey check only the first is kept.
                    FWPetPassiveSkillLevel petLevel = default(FWPetPassiveSkillLevel); 
                    switch (item.Key)
                    {
                        case "elementary":
                            petLevel = FWPetPassiveSkillLevel.Elementary;
                            break;
                        case "intermediate":
                            petLevel = FWPetPassiveSkillLevel.Intermediate;
                            break;
                        case "deluxe":
                            petLevel = FWPetPassiveSkillLevel.Deluxe;
                            break;
                    }
                    if(!dic.PassiveSkill.ContainsKey(petLevel))
                    {
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            Dictionary<int, FWPetSkillItem> passiveSkillItemDic = new Dictionary<int, FWPetSkillItem>();
                            foreach (KeyValuePair<string, object> subItem in subDic)
                            {
                                int skillId = GetIdBySubString(subItem.Key);
                                if(!passiveSkillItemDic.ContainsKey(skillId))
                                {
                                    Dictionary<string, object> skillDic = subItem.Value as Dictionary<string, object>;
                                    if(skillDic != null)
                                    {
                                        FWPetSkillItem skillItem = new FWPetSkillItem()
                                        {
                                            Name = GetString(skillDic, "name"),
                                            Description = GetString(skillDic, "desc"),
                                            SkillId = skillId,
                                        };
                                        List<object> needList = GetList(skillDic, "unlock_need");
                                        if(needList != null)
                                        {
                                            foreach (object obj in needList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetUnlockCondition unlockCondition = new FWPetUnlockCondition();
                                                    string type = GetString(objDic, "type");
                                                    switch (type)
                                                    {
                                                        case "level":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                            break;
                                                        case "property_fire":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyFire;
                                                            break;
                                                        case "property_wind":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWind;
                                                            break;
                                                        case "property_water":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWater;
                                                            break;
                                                        case "combat_force":
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.PetCombatForce;
                                                            break;
                                                        default:
                                                            unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                            break;
                                                    }
                                                    unlockCondition.CountNeeded = GetInt(objDic, "threshold");
                                                    skillItem.UnlockConditionList.Add(unlockCondition);
                                                }
                                            }
                                        }
                                        List<object> consumeList = GetList(skillDic, "unlock_consume");
                                        if(consumeList != null)
                                        {
                                            foreach (object obj in consumeList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetSkillUnlockCost unlockCost = new FWPetSkillUnlockCost()
                                                    {
                                                        GoodsId = GetInt(objDic, "goods_id"),
                                                        CountNeeded = GetInt(objDic, "count"),
                                                    };
                                                    skillItem.UnlockCostList.Add(unlockCost);
                                                }
                                            }
                                        }
                                        // Passive effects describe an attack or defense bonus, its
                                        // count type, value, base and top bounds, an optional
                                        // property and a duration.
                                        List<object> additionList = GetList(skillDic, "efficiency_addition");
                                        if(additionList != null)
                                        {
                                            foreach (object obj in additionList)
                                            {
                                                Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                                if(objDic != null)
                                                {
                                                    FWPetPassiveSkillImpact skillImpact = new FWPetPassiveSkillImpact();
                                                    string addition_type = GetString(objDic, "addition_type");
                                                    switch (addition_type)
                                                    {
                                                        case "defense":
                                                            skillImpact.ImpactType = FWPetPassiveSkillImpactType.Defense;
                                                            break;
                                                        case "attack":
                                                            skillImpact.ImpactType = FWPetPassiveSkillImpactType.Attack;
                                                            break;
                                                    }
                                                    string value_type = GetString(objDic, "value_type");
                                                    switch (value_type)
                                                    {
                                                        case "quantity":
                                                            skillImpact.CountType = FWPetCountType.Quantity;
                                                            break;
                                                        case "percent":
                                                            skillImpact.CountType = FWPetCountType.Percent;
                                                            break;
                                                    }
                                                    skillImpact.Count = GetInt(objDic, "value");
                                                    skillImpact.BaseValue = GetInt(objDic, "base");
                                                    skillImpact.TopValue = GetInt(objDic, "top");
                                                    string special_property = GetString(objDic, "special_property");
                                                    switch (special_property)
                                                    {
                                                        case "property_fire":
                                                            skillImpact.SpecialProperty = FWPetPropertyType.Fire;
                                                            break;
                                                        case "property_wind":
                                                            skillImpact.SpecialProperty = FWPetPropertyType.Wind;
                                                            break;
                                                        case "property_water":
                                                            skillImpact.SpecialProperty = FWPetPropertyType.Water;
                                                            break;
                                                    }
                                                    skillImpact.TotalTime = GetInt(objDic, "time_validity");
                                                    skillItem.SkillImpactList.Add(skillImpact);
                                                }
                                            }
                                        }  
                                        passiveSkillItemDic.Add(skillId, skillItem);
                                    }
                                }
                            }
                            // The tier's skill dictionary is added only after every skill under
                            // that tier is parsed.
                            dic.PassiveSkill.Add(petLevel, passiveSkillItemDic);
                        }
                    }
                }
            }

            // explore_map entries become FWPetMap objects keyed by the stripped map id. The pet
            // state converters read CircleTime from here.
            Dictionary<string, object> mapDic = GetDictionary(result, "explore_map");
            if(mapDic != null)
            {
                foreach (KeyValuePair<string, object> item in mapDic)
                {
                    int mapId = GetIdBySubString(item.Key);
                    if(!dic.Map.ContainsKey(mapId))
                    {
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            FWPetMap map = new FWPetMap();
                            map.MapId = mapId;
                            map.Name = GetString(subDic, "name");
                            string mapType = GetString(subDic, "property");
                            // The map property accepts only the four listed names, and any other
                            // value leaves MapType at its default.
                            switch (mapType)
                            {
                                case "boscage":
                                    map.MapType = FWPetMapType.Boscage;
                                    break;
                                case "water":
                                    map.MapType = FWPetMapType.Water;
                                    break;
                                case "valley":
                                    map.MapType = FWPetMapType.Valley;
                                    break;
                                case "desert":
                                    map.MapType = FWPetMapType.Desert;
                                    break;
                            }
                            string mapQuality = GetString(subDic, "quality");
                            // Quality accepts only "A" and "B". Other letters leave MapQuality at
                            // its default.
                            switch (mapQuality)
                            {
                                case "A":
                                    map.MapQuality = FWPetMapQuality.A;
                                    break;
                                case "B":
                                    map.MapQuality = FWPetMapQuality.B;
                                    break;
                            }
                            map.Order = GetInt(subDic, "order");
                            // cycle_time becomes CircleTime, the length in seconds the pet state
                            // converters subtract elapsed exploration from.
                            map.CircleTime = GetInt(subDic, "cycle_time");
                            // explore_consume holds the goods spent to start an exploration,
                            // stored with the same item type as the rewards.
                            List<object> exploreList = GetList(subDic, "explore_consume");
                            if(exploreList != null)
                            {
                                foreach (object obj in exploreList)
                                {
                                    Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                    if(objDic != null)
                                    {
                                        FWPetMapBaseAwardItem award = new FWPetMapBaseAwardItem()
                                        {
                                            GoodsId = GetInt(objDic, "goods_id"),
                                            Count = GetInt(objDic, "count"),
                                        };
                                        map.ExploreCostList.Add(award);
                                    }
                                }
                            }
                            // Map unlock conditions use the same type names as skills, plus one
                            // more case.
                            List<object> unlockList = GetList(subDic, "unlock_need");
                            if(unlockList != null)
                            {
                                foreach (object obj in unlockList)
                                {
                                    Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                    if(objDic != null)
                                    {
                                        FWPetUnlockCondition unlockCondition = new FWPetUnlockCondition();
                                        string type = GetString(objDic, "type");
                                        switch (type)
                                        {
                                            case "level":
                                                unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                break;
                                            case "property_fire":
                                                unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyFire;
                                                break;
                                            case "property_wind":
                                                unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWind;
                                                break;
                                            case "property_water":
                                                unlockCondition.ConditionType = FWPetUnlockConditionType.PropertyWater;
                                                break;
                                            case "combat_force":
                                                unlockCondition.ConditionType = FWPetUnlockConditionType.PetCombatForce;
                                                break;
						                    // Only map unlocks accept total_combat_force. The
						                    // skill unlock parsers send that name to their Level
						                    // default.
						                    case "total_combat_force":
							                    unlockCondition.ConditionType = FWPetUnlockConditionType.TotalCombatForce;
							                    break;
                                            default:
                                                unlockCondition.ConditionType = FWPetUnlockConditionType.Level;
                                                break;
                                        }
                                        unlockCondition.CountNeeded = GetInt(objDic, "threshold");
                                        map.UnlockConditionList.Add(unlockCondition);
                                    }
                                }
                            }
                            // basic_award lists the fixed rewards of the map as goods and count
                            // pairs.
                            List<object> basicAwardList = GetList(subDic, "basic_award");
                            if(basicAwardList != null)
                            {
                                foreach (object obj in basicAwardList)
                                {
                                    Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                    if(objDic != null)
                                    {
                                        FWPetMapBaseAwardItem award = new FWPetMapBaseAwardItem()
                                        {
                                            GoodsId = GetInt(objDic, "goods_id"),
                                            Count = GetInt(objDic, "count"),
                                        };
                                        map.BasicAwardList.Add(award);
                                    }
                                }
                            }
                            // fall_treasure entries carry a probability as well as goods and
                            // count.
                            List<object> randomAwardList = GetList(subDic, "fall_treasure");
                            if(randomAwardList != null)
                            {
                                foreach (object obj in randomAwardList)
                                {
                                    Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                                    if(objDic != null)
                                    {
                                        FWPetMapRandomAwardItem award = new FWPetMapRandomAwardItem()
                                        {
                                            GoodsId = GetInt(objDic, "goods_id"),
                                            Count = GetInt(objDic, "count"),
                                            Probability = GetInt(objDic, "probability"),
                                        };
                                        map.RandomAwardList.Add(award);
                                    }
                                }
                            }  
                            // A map is stored only after all of its lists are read.
                            dic.Map.Add(mapId, map);
                        }
                    }
                }
            }

            // upgrade_addition_property maps a prefixed level to four property values.
            Dictionary<string, object> propertyPerLevelDic = GetDictionary(result, "upgrade_addition_property");
            if(propertyPerLevelDic != null)
            {
                foreach (KeyValuePair<string, object> item in propertyPerLevelDic)
                {
                    int level = GetIdBySubString(item.Key);
                    if(!dic.PropertyValuePerLevel.ContainsKey(level))
                    {
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            Dictionary<string, int> propertyDic = new Dictionary<string, int>();
                            // Each per-level dictionary gets exactly the keys Total, Fire, Wind
                            // and Water. Total is read from the response key spelled "totoal".
                            propertyDic.Add("Total", GetInt(subDic, "totoal"));
                            propertyDic.Add("Fire", GetInt(subDic, "property_fire"));
                            propertyDic.Add("Wind", GetInt(subDic, "property_wind"));
                            propertyDic.Add("Water", GetInt(subDic, "property_water"));
                            dic.PropertyValuePerLevel.Add(level, propertyDic);
                        }
                    }
                }
            }

            Dictionary<string, object> petFoodDic = GetDictionary(result, "pet_food");
            if(petFoodDic != null)
            {
                foreach (KeyValuePair<string, object> item in petFoodDic)
                {
                    // Food keys are parsed whole with TryParseInt, unlike the other sections,
                    // which strip a one-character prefix first.
                    int foodId = PVETools.TryParseInt(item.Key);
                    if(!dic.PetFood.ContainsKey(foodId))
                    {
                        Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                        if(subDic != null)
                        {
                            // A food item carries its experience, three property gains and the
                            // digestion time later read as eat_need_time.
                            FWPetFoodItem food = new FWPetFoodItem()
                            {
                                FoodId = foodId,
                                Exp = GetInt(subDic, "experience"),
                                PropertyFire = GetInt(subDic, "property_fire"),
                                PropertyWater = GetInt(subDic, "property_water"),
                                PropertyWind = GetInt(subDic, "property_wind"),
                                DigestTime = GetInt(subDic, "eat_need_time"),
                            };
                            dic.PetFood.Add(foodId, food);
                        }
                    }
                }
            }
        } catch (Exception e) {
            // Logs only the exception message, then falls through to return the partly filled
            // config.
            Logs.Log("->>>>>>>>>>>>>>>>>>>>>>>>>>" + e.Message);
        }
        return dic;
    }
    #endregion
    #endregion
    #region Achievemnet
    #region PVE
    /// <summary>
    /// Decodes the bitmask of rewarded stars for each PVE map and replaces the static
    /// PVEAchievementInfo.AchievementsDictionary. Nothing is returned.
    /// </summary>
    private static void Convert_GetPveAchievement(Dictionary<string, object> result)
    {
        Dictionary<int, Dictionary<int, bool>> dic = new Dictionary<int, Dictionary<int, bool>>();
        Dictionary<string, object> list = GetDictionary(result, "list");
        if(list != null)
        {
            foreach (KeyValuePair<string, object> item in list) 
            {
                int mapId = GetIdBySubString(item.Key);
                // The value is a bitmask in which 0x4 is star 1, 0x2 is star 2 and 0x1 is star 3.
                // Example: 5 is binary 101, so stars 1 and 3 are true and star 2 is false; 7 sets
                // all three.
                int rewardedStarNumber = PVETools.TryParseInt(item.Value.ToString());
                Dictionary<int, bool> subDic = new Dictionary<int, bool>();
                subDic.Add(1, ((rewardedStarNumber &(0x004)) != 0));
                subDic.Add(2, ((rewardedStarNumber &(0x002)) != 0));
                subDic.Add(3, ((rewardedStarNumber &(0x001)) != 0));
                // Two keys that reduce to the same map id make Add throw. The static dictionary
                // then stays unchanged, because it is assigned only at the end.
                dic.Add(mapId, subDic);
            }
        }
        // Replaces the whole shared dictionary instead of merging, so maps absent from this
        // response no longer appear in it.
        PVEAchievementInfo.AchievementsDictionary = dic;
    }
    #endregion
    #endregion
    #region
    /// <summary>
    /// 获取上古符文配置信息
    /// </summary>
    /// <param name="result">Java Api返回的Dic数据</param>
    /// <returns></returns>
    private static RuneConfig Convert_GetRuneConfig(Dictionary<string, object> result)
    {
        RuneConfig dic = new RuneConfig();
        // The config type is set before the emptiness check, so even an empty response produces a
        // tagged config.
        dic.ConfigType = FWConfigurationType.RuneConfig;
        Dictionary<string, object> list = GetDictionary(result, "list");
        // The timing and symbol fields are read only when "list" has at least one key. Otherwise
        // the config keeps its constructor defaults.
        if(list != null && list.Keys.Count > 0)
        {
            dic.FirstRefreshTime = GetInt(list, "first_refresh_time");
            dic.RefreshCycleTime = GetInt(list, "refresh_cycle");
			// Each of the four symbol sections contributes an addition and an effect time. A
			// missing section gives an empty dictionary, and its two fields parse from empty
			// strings.
			Dictionary<string, object> attackSymbolDic = GetDictionary(list, "attack_symbol");
			dic.AttackConfig.Addition = GetInt(attackSymbolDic, "addition");
			dic.AttackConfig.EffectTime = GetInt(attackSymbolDic, "effect_time");
			Dictionary<string, object> defenseSymbolDic = GetDictionary(list, "defense_symbol");
			dic.DefenseConfig.Addition = GetInt(defenseSymbolDic, "addition");
			dic.DefenseConfig.EffectTime = GetInt(defenseSymbolDic, "effect_time");
			Dictionary<string, object> speedSymbolDic = GetDictionary(list, "speed_symbol");
			dic.SpeedConfig.Addition = GetInt(speedSymbolDic, "addition");
			dic.SpeedConfig.EffectTime = GetInt(speedSymbolDic, "effect_time");
			Dictionary<string, object> productionSymbolDic = GetDictionary(list, "production_symbol");
			dic.ProductConfig.Addition = GetInt(productionSymbolDic, "addition");
			dic.ProductConfig.EffectTime = GetInt(productionSymbolDic, "effect_time");
        }
        return dic;
    }
    #endregion

    #region 练气场
    /// <summary>
    /// 获取练气场配置信息
    /// </summary>
    /// <param name="result">Java Api返回的Dic数据</param>
    /// <returns></returns>
    private static TeamModeConfig Convert_GetTeamModeConfig(Dictionary<string, object> result)
    {
        TeamModeConfig dic = new TeamModeConfig();
        dic.ConfigType = FWConfigurationType.TeamModeConfig;
        // Each key under "list" names a mode and is kept as it is, without prefix stripping.
        // Entries that are not objects are skipped.
        Dictionary<string, object> list = GetDictionary(result, "list");
        if(list != null && list.Keys.Count > 0)
        {
            foreach (KeyValuePair<string, object> item in list) 
            {
                Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
                if(subDic != null)
                {
                    // Only the description and the entrance text are read for each mode.
                    TeamModeConfig.TeamMode config = new TeamModeConfig.TeamMode();
                    config.Description = GetString(subDic, "desc");
                    config.Entrance = GetString(subDic, "entrance");
                    dic.config.Add(item.Key, config);
                }
            }
        }
        return dic;
    }
    #endregion

    #region
    /// <summary>
    /// 获取上古符文排行榜
    /// </summary>
    public static List<Dictionary<string, object>> Convert_GetRankingByPve(Dictionary<string,object>result)
    {
        // Rows under "table" are kept as raw dictionaries and are not converted into a typed item.
        List<Dictionary<string, object>> listObj = new List<Dictionary<string, object>>();
        List<object> table = GetList(result, "table");
        if(table != null)
        {
            foreach (object item in table) 
            {
                Dictionary<string, object> subDic = item as Dictionary<string, object>;
                if(subDic != null)
                {
                    listObj.Add(subDic);
                }
            }
        }
        // Sorts in ascending order by the ranking field. List.Sort is not stable, so rows with
        // equal ranking may come out in either order.
        listObj.Sort( ( Dictionary<string, object> dic1, Dictionary<string, object> dic2 ) => {
                int ranking1 = PVETools.TryParseInt(GetString(dic1, "ranking"));
                int ranking2 = PVETools.TryParseInt(GetString(dic2, "ranking"));
                return ranking1.CompareTo(ranking2);
            }
        );
        return listObj;
    }
    /// <summary>
    /// 获取上古符文-占点奖次数奖励数据
    /// </summary>
    /// <param name="result">Java Api返回的Dic数据</param>
    /// <returns></returns>
    public static PVEDropConfig Convert_GetPointFirstAwardRule(Dictionary<string,object>result)
    {
        PVEDropConfig dic = new PVEDropConfig();
        Dictionary<string, object> list = GetDictionary(result, "list");
        if(list != null)
        {
            // Each prefixed key under "list" maps to a list of goods_id and count pairs. The
            // rewards are stored by the stripped key and then by goods id.
            foreach (KeyValuePair<string, object> item in list) 
            {
                List<object> subList = item.Value as List<object>;
                if(subList != null)
                {
                    Dictionary<int, PVEDropItem> subDic = new Dictionary<int, PVEDropItem>();
                    foreach(object subItem in subList)
                    {
                        Dictionary<string, object> subObj = subItem as Dictionary<string, object>;
                        if(subObj != null)
                        {
                            PVEDropItem rewardInfo = new PVEDropItem();
                            rewardInfo.ItemId = GetInt(subObj, "goods_id");
                            rewardInfo.Count = GetInt(subObj, "count");
                            // Keyed by goods id, so a goods id repeated within one list makes Add
                            // throw ArgumentException.
                            subDic.Add(rewardInfo.ItemId, rewardInfo);
                        }
                    }
                    // Keys are stripped only when stored. Two keys that strip to the same id make
                    // this Add throw.
                    dic.DropDictionary.Add(GetIdBySubString(item.Key), subDic);
                }
            }
        }
        return dic;
    }
    #endregion


    /// <summary>
    /// Appends one reward list under key when rewardList is not null. Only each reward's count is
    /// parsed; itemInfo is set to null.
    /// </summary>
    private static void AddRewardInfo(Dictionary<string, List<ActiveRewardInfo>> dic, List<object> rewardList, string key)
    {
        if(rewardList != null)
        {
            List<ActiveRewardInfo> subList = new List<ActiveRewardInfo>();
            foreach(object obj in rewardList)
            {
                // An element that is not an object leaves subObj null, and GetInt then throws.
                Dictionary<string, object> subObj = obj as Dictionary<string, object>;
                ActiveRewardInfo info;
                // Assigning fields without new works only because ActiveRewardInfo is a struct and
                // these two assignments cover all its fields.
                info.itemInfo = null;
                info.rewardCount = GetInt(subObj,"count");
                subList.Add(info);
            }
            // Add throws if key is already present. ParseLoginReward passes keys taken from one
            // dictionary, so they are distinct.
            dic.Add(key, subList);
        }
    }



    #region 充值相关
    private static QQBillInfo Convert_ExpendData(Dictionary<string, object> result)
    {
        QQBillInfo data = new QQBillInfo();
        // A missing tx_rets gives an empty dictionary, so billno becomes an empty string instead
        // of staying at its default. Only a non-object tx_rets leaves both fields untouched.
        Dictionary<string, object> subDic = GetDictionary(result, "tx_rets");
        if(subDic != null)
        {
            data.billno = GetString(subDic, "billno");
            data.balance = GetInt(subDic, "balance");
        }
        return data;
    }
    #endregion
    #region 活动中心
    private static ActiveData Convert_GetActive(Dictionary<string, object> result)
    {
        // Builds the activity-centre data: four first-open flags, then one ActiveItem per entry in
        // "activity", each with its schedule, content and a type-specific section.
        ActiveData activeData = new ActiveData();
        List<ActiveItem> list = new List<ActiveItem>();
        // Each flag is true when the parsed integer is not zero.
        activeData.IsFirstOpenMainPage = GetInt(result, "is_first_open_main") != 0;
        activeData.IsFirstOpenActivityPage = GetInt(result, "is_first_open_activity") != 0;
        activeData.IsFirstOpenMainPageDuringActivities = GetInt(result, "is_first_open_in_time_main") != 0;
        activeData.IsFirstOpenDailyActivePageDuringActivities = GetInt(result, "is_first_open_in_time_daily_activity") != 0;
        // The a4 receive log is a top-level field, so the same values are copied into every
        // activity item below.
        List<object> listA4ReceiveLog = GetList(result, "a4_receive_log");
        List<object> listActivities = GetList(result, "activity");
        if (null != listActivities)
        {
            // activityIndex counts every raw entry, including ones that are not dictionaries. An
            // item's index is therefore its position in the original array even when earlier
            // entries were skipped.
            int activityIndex = 0;
            foreach (object obj in listActivities)
            {
                Dictionary<string, object> dic = obj as Dictionary<string, object>;
                if(dic != null)
                {
                    ActiveItem item = new ActiveItem();
                    item.activeID = GetInt(dic, "id");
                    item.index = activityIndex;
                    if(listA4ReceiveLog != null)
                    {
                        // Each item gets a new list, so items never share one list instance.
                        item.warMachineRewardList = new List<int>();
                        foreach (object objLog in listA4ReceiveLog)
                        {
                            item.warMachineRewardList.Add (PVETools.TryParseInt(objLog.ToString()));
                        }
                    }
                    else
                    {
                        item.warMachineRewardList = null;
                    }
 
                    // schedule and content are read through GetDictionary. If either exists but is
                    // not an object, it comes back null, and the GetInt or GetString calls on it
                    // throw.
                    Dictionary<string, object> scheduleDic = GetDictionary(dic, "schedule");
                    item.schedule.finish = GetInt(scheduleDic, "finish");
                    item.schedule.day = GetInt(scheduleDic, "day");
                    item.schedule.state = GetInt(scheduleDic, "state");
                    // Ids above 4 become ActiveType.Other. Ids up to 4, including 0 and negatives,
                    // are cast directly, so the server's ids must match the enum's numbering.
                    if (item.activeID > 4)
                    {
                        item.activeType = ActiveType.Other;
                    }
                    else
                    {
                        item.activeType = (ActiveType)item.activeID;
                    }
                    Dictionary<string, object> contentDic = GetDictionary(dic, "content");
                    item.activeContent.activeName = GetString(contentDic, "name");
                    item.activeContent.title = GetString(contentDic, "title");
                    item.activeContent.desc = GetString(contentDic, "description");
                    item.activeContent.activeID = item.activeID;
                    // The award object is fetched once but used only by the login and war machine
                    // cases.
                    Dictionary<string, object> dicRewardInfo = GetDictionary(contentDic, "award");
                    // The switch casts the raw id again instead of using activeType. An id above 4
                    // is matched only if the enum has a member with that exact value.
                    switch ((ActiveType)item.activeID)
                    {
                        case ActiveType.LoginReward:
                            item.activeContent.rewardDic = ParseLoginReward(dicRewardInfo);
                            break;
                        // Supply and AdvanceThane share the time-window parsing. WarMachine parses
                        // the same windows and also fills a reward dictionary.
                        case ActiveType.Supply:
                        case ActiveType.AdvanceThane:
                            ParseCommon(scheduleDic, contentDic, item);
                            break;
                        case ActiveType.WarMachine:
                            ParseWarMachine(scheduleDic, contentDic, item);
                            item.activeContent.rewardDic = ParseLoginReward(dicRewardInfo);
                            break;
                    }
                    // Every object entry is added, including types the switch did not match; those
                    // items carry only schedule and content text.
                    list.Add(item);
                }
                activityIndex++;
            }
        }
        activeData.ActiveItemList = list;
        return activeData;
    }
    #endregion

    #region 建筑群 building
    /// <summary>
    /// 获取所有建造配置
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private static BuildConfig Convert_GetAllBuildingConfig(Dictionary<string, object> result)
    {
        // Walks the building configuration tree: the growth_system_config list, then building
        // group, page, stage and finally each level. It produces one BuildLevelAttribute per
        // level, keyed by an FWBuildIndex of type, page, stage and level.
        BuildConfig buildInfo = new BuildConfig();//先创建数据类      
        // The version key is read with a capital V, unlike the lower-case keys used everywhere
        // else.
        buildInfo.Version = GetString(result, "Version");

        List<object> ListgrowthSystem = GetList(result, "growth_system_config");
        if (null != ListgrowthSystem)
        {
            foreach (object objGrowthSystem in ListgrowthSystem)   //将构建物工程系统的建筑物保存到数据类里面
            {
                Dictionary<string, object> dicGrowthSystem = objGrowthSystem as Dictionary<string, object>;
                if (null != dicGrowthSystem)  
                {

                    // The group key itself is not read. The building type comes from each stage's
                    // stage_type field instead.
                    foreach (KeyValuePair<string, object> itemBuild in dicGrowthSystem) 
                    {
                        Dictionary<string, object> dicBuild = itemBuild.Value as Dictionary<string, object>;          
                        if (null != dicBuild)  
                        {
                            foreach (KeyValuePair<string, object> itemPage in dicBuild) 
                            { 
                                Dictionary<string, object> dicPage = itemPage.Value as Dictionary<string, object>;
                                if (null != dicPage)  
                                {
                                    //判断Dictionary类型dicStage里面是否存在key = "level", 没有的话跳过此项
                                    foreach (KeyValuePair<string, object> itemStage in dicPage)
                                    {
                                        Dictionary<string, object> dicStage = itemStage.Value as Dictionary<string, object>;
                                        // Stages without a "level" object are skipped entirely and
                                        // add no index.
                                        if (dicStage != null && dicStage.ContainsKey("level"))
                                        {
                                            Dictionary<string, object> dicLevel = dicStage["level"] as Dictionary<string, object>;
                                            if (dicLevel != null)
                                            {
                                                foreach (KeyValuePair<string, object> itemLevel in dicLevel) 
                                                {
                                                    Dictionary<string, object> dicLevelAttribute = itemLevel.Value as Dictionary<string, object>;
                                                    // Page and StageId come from fields of the stage,
                                                    // not from the container keys, while Level comes
                                                    // from the stripped level key. The index depends on
                                                    // the server keeping those fields consistent with
                                                    // the nesting.
                                                    FWBuildIndex index = new FWBuildIndex()
                                                    {
                                                        Level = GetIdBySubString(itemLevel.Key),
                                                        Page = GetInt(dicStage, "page"),
                                                        StageId = GetInt(dicStage, "stage_id"),
                                                        BuildType = (BuildType)Enum.Parse(typeof(BuildType), GetString(dicStage, "stage_type")),
                                                    };
                                                    Dictionary<string, object> propertyDic = GetDictionary(dicLevelAttribute, "property");
                                                    Dictionary<string, object> conditionDic = GetDictionary(dicLevelAttribute, "condition");
                                                    // attributeDic and conditionLevelDic are other names
                                                    // for the two dictionaries above, not copies.
                                                    Dictionary<string, object> attributeDic = propertyDic;        //Json转换的attribute数据
                                                    Dictionary<string, object> conditionLevelDic = conditionDic;  //还需要条件数据

                                                    List<PackageBagItem> materialsNeeded = new List<PackageBagItem>();
                                                    // A missing materials_needed key gives an empty
                                                    // list, so no material requirement is recorded.
                                                    List<object> materialsNeededList = GetList(conditionLevelDic, "materials_needed");
                                                    foreach (object materialObj in materialsNeededList)
                                                    {
                                                        Dictionary<string, object> materialDic = materialObj as Dictionary<string, object>;
                                                        if (materialDic != null)
                                                        {
                                                            PackageBagItem material = new PackageBagItem();
                                                            material.nItemId = GetInt(materialDic, "id");
                                                            material.nItemCount = GetInt(materialDic, "count");
                                                            materialsNeeded.Add(material);
                                                        }
                                                    }

                                                    // The Max values are the sizes of the enclosing
                                                    // containers. A group with 3 pages, a page with 4
                                                    // stages and a stage with 10 levels give MaxPage 3,
                                                    // MaxStage 4 and MaxLevel 10 to every level of that
                                                    // stage.
                                                    BuildLevelAttribute buildLevelAttribute = new BuildLevelAttribute
                                                    {
                                                        MaxPage = dicBuild.Keys.Count,
                                                        MaxStage = dicPage.Keys.Count,
                                                        MaxLevel = dicLevel.Keys.Count,
                                                        BuildName = GetString(dicStage, "name"),
                                                        BuildDescription = GetString(dicStage, "description"),  
                                                        FeatureTitle = GetString(dicStage, "feature_title"),//新加
                                                        Feature = GetString(dicStage, "feature"),
                                                        Tips = GetString(dicStage, "tips"),//新加
                                                        FunDescription = GetString(dicStage, "fun_description"),//新加
                                                            
                                                        BuildingLevelCondition = new FWBuildingLevelCondition(GetInt(conditionDic, "coin"),GetInt(conditionDic, "pve"),GetInt(conditionDic, "pvp"),materialsNeeded),
                                                        FightingAddition = GetInt(attributeDic, "fighting_addition"),
                                                        UpgradeNeedSoldiers = GetList(attributeDic, "upgrade_need_soldiers") != null ?
                                                            GetList(attributeDic, "upgrade_need_soldiers").Select(upgradeObj => upgradeObj.ToString()).Select(upgradeCost => PVETools.TryParseInt(upgradeCost)).ToList(): new List<int>(),
                                                        UpgradeNeedTimes = GetInt(attributeDic, "upgrade_need_times"),
                                                        ChangeTypeNeedTime = GetInt(attributeDic, "change_tower_type_need_time"),
                                                        ChangeTypeNeedSolider = GetInt(attributeDic, "change_tower_type_need_soldiers"),
                                                        BarracksCaps = GetList(attributeDic, "barracks_caps") != null ? 
                                                            GetList(attributeDic, "barracks_caps").Select( barracksCapObj => barracksCapObj.ToString()).Select( barracksCap => PVETools.TryParseInt(barracksCap)).ToList(): new List<int>(),
                                                        ProduceSpeed = GetList(attributeDic, "produce") != null ? 
                                                            GetList(attributeDic, "produce").Select( produceObj => produceObj.ToString()).Select( produce => PVETools.TryParseInt(produce)).ToList() : new List<int>(),
                                                        MoveSpeedDeduction = GetList(attributeDic, "move_speed_deduction") != null ? 
                                                            GetList(attributeDic, "move_speed_deduction").Select( produceObj => produceObj.ToString()).Select( produce => PVETools.TryParseInt(produce)).ToList() : new List<int>(),
                                                        AttackSpeed = GetList(attributeDic, "attack_speed") != null ? 
                                                            GetList(attributeDic, "attack_speed").Select( produceObj => produceObj.ToString()).Select( produce => PVETools.TryParseInt(produce)).ToList() : new List<int>(),
                                                        AttackArea = GetList(attributeDic, "attack_range") != null ? 
                                                            GetList(attributeDic, "attack_range").Select( produceObj => produceObj.ToString()).Select( produce => PVETools.TryParseInt(produce)).ToList() : new List<int>(),
                                                        DefenseAddition = GetList(attributeDic, "defense_addition") != null ? 
                                                            GetList(attributeDic, "defense_addition").Select( produceObj => produceObj.ToString()).Select( produce => PVETools.TryParseInt(produce)).ToList() : new List<int>(),
                                                        AttackAddition = GetList(attributeDic, "attack_addition") != null ? 
                                                            GetList(attributeDic, "attack_addition").Select( produceObj => produceObj.ToString()).Select( produce => PVETools.TryParseInt(produce)).ToList() : new List<int>(),

                                                        MoveSpeed = GetInt(attributeDic, "move_speed"),
                                                        Attack = GetInt(attributeDic, "attack"),
                                                        Defense = GetInt(attributeDic, "defense"),

                                                        BuildIndex = index,
                                                    };
                                                    // A missing next_id or prev_id still assigns an
                                                    // empty list. Only a value that is not a list leaves
                                                    // NextIds or PreIds as BuildLevelAttribute
                                                    // initialises them.
                                                    List<object> nextIdList = GetList(dicStage, "next_id");
                                                    if (nextIdList != null)
                                                    {
                                                        buildLevelAttribute.NextIds = nextIdList.Select(nextIdObj => nextIdObj.ToString()).Select(nextId => PVETools.TryParseInt(nextId)).ToList();
                                                    }
                                                    List<object> preIdList = GetList(dicStage, "prev_id");
                                                    if (preIdList != null)
                                                    {
                                                        buildLevelAttribute.PreIds = preIdList.Select(preobj => preobj.ToString()).Select(id => PVETools.TryParseInt(id)).ToList();
                                                    }
                                                    // A repeated index, such as two stages with the same
                                                    // stage_id on one page, makes Add throw and stops
                                                    // the conversion.
                                                    buildInfo.BuildingConfig.Add(index, buildLevelAttribute);// 获取解析成功的building
                                                }
                                            }
                                        }
                                               
                                    }


                                }//add over
                            }
                        }                      
                    }
                }
            }
        }
        return buildInfo;
    }

    #endregion

    #region rmats
    /// <summary>
    /// 获取原材料配置
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private static ItemConfig Convert_GetAllMaterialConfiguration(Dictionary<string, object> result)
    {
        ItemConfig itemConfig = new ItemConfig();
        Dictionary<int, ItemInfo> itemInfoDic = new Dictionary<int, ItemInfo>();
        // Every object in the "material" array becomes an ItemInfo keyed by its id.
        List<object> materialDatas = GetList(result, "material");
        if (materialDatas != null)
        {
            foreach (object obj in materialDatas)  
            {
                Dictionary<string, object> determineMaterialData = obj as Dictionary<string, object>;
                if (determineMaterialData != null)  
                {
                    ItemInfo info = new ItemInfo();
                    info.nItemId = GetInt(determineMaterialData, "id"); 
                    info.nItemQuality = GetInt(determineMaterialData, "quality");  
                    info.strItemName = GetString(determineMaterialData, "name");
                    info.strSpriteIcon = GetString(determineMaterialData, "icon_id");
                    info.nBagType = GetInt(determineMaterialData, "type");
                    // use and auto_use are false only for the exact text "0". "1", any other text
                    // or a missing key, which reads as an empty string, gives true.
                    info.bCanUse =  !GetString(determineMaterialData, "use").Equals("0");
                    info.bAutoUse = !GetString(determineMaterialData, "auto_use").Equals("0");
                    info.nMarketPrice = GetInt(determineMaterialData, "price");             
                    info.SellPrice = GetInt(determineMaterialData, "sell_price"); 

                    List<object> dropList = GetList(determineMaterialData, "drop");
                    List<string> dropVals = new List<string>();
                    if (dropList != null)
                    {
                        // Drop entries that are not strings become null through the as cast; they
                        // are not converted.
                        dropVals.AddRange(from fromObj in dropList
                            select fromObj as string);
                    }
                    info.DropList = dropVals;
                    info.drop = GetString(determineMaterialData, "drop");
                    // currency_type is cast straight to UIPayment, so the server's numbers must
                    // match that enum's values.
                    info.PayMent = (UIPayment)GetInt(determineMaterialData, "currency_type");
                    info.strItemDesc = GetString(determineMaterialData, "description");
                    info.strFunDescription = GetString(determineMaterialData, "fun_description");
                    // A repeated id makes Add throw and ends the conversion, since nothing here
                    // catches.
                    itemInfoDic.Add(info.nItemId, info);
                }
            }
        }
        itemConfig.DicItemConfig = itemInfoDic;
        return itemConfig;
    }
    #endregion

    #region 头像相关
    /// <summary>
    /// 获取头像库配置信息
    /// </summary>
    /// <param name="result">Java Api返回的Dic数据</param>
    /// <returns></returns>
    private static AvatarConfig Convert_GetAvatarConfig(Dictionary<string,object> result)
    {
        AvatarConfig dic = new AvatarConfig();
        Dictionary<int, AvatarItem> avatarItemDic = new Dictionary<int, AvatarItem>();
        // Each avatar entry gives an id, a sprite name and its unlock requirements.
        List<object> avatarDatas = GetList(result, "avatar");
        if (avatarDatas != null)
        {
            foreach (object obj in avatarDatas) 
            {
                Dictionary<string, object> determineMaterialData = obj as Dictionary<string, object>;
                if (determineMaterialData != null)
                {
                    AvatarItem item = new AvatarItem();
                    item.id = GetInt(determineMaterialData, "id");
                    item.strSpriteFileName = GetString(determineMaterialData, "sprite_name");
                    Dictionary<string, object> conditionDic = GetDictionary(determineMaterialData, "condition");
                    // A missing condition key gives an empty dictionary. That passes this check
                    // and produces PVE and PVP requirements parsed from empty strings; only a
                    // non-object condition leaves unLockRequireMentList unset.
                    if(conditionDic != null)
                    {
                        List<KeyValuePair<AvatarItem.UnLockRequireMentType, int>> list = 
                            new List<KeyValuePair<AvatarItem.UnLockRequireMentType, int>>();
                        // Requirements are stored PVE first, then PVP.
                        list.Add(new KeyValuePair<AvatarItem.UnLockRequireMentType, int>(AvatarItem.UnLockRequireMentType.PVE,
                            GetInt(conditionDic, "pve")));
                        list.Add(new KeyValuePair<AvatarItem.UnLockRequireMentType, int>(AvatarItem.UnLockRequireMentType.PVP,
                            GetInt(conditionDic, "pvp")));
                        item.unLockRequireMentList = list;
                    }
                    // A repeated avatar id makes Add throw.
                    avatarItemDic.Add(item.id, item);
                }
            }
        }
        dic.AvatarItemDic = avatarItemDic;
        return dic;
    }

    /// <summary>
    /// 获取已解锁头像列表及当前选中头像
    /// </summary>
    private static List<int> Convert_GetLockAvatar(Dictionary<string, object> result, out int selectedId)
    {
        List<int> lockList = new List<int>();
        // selectedId starts at 0 and keeps that value when avatar is present but not an object.
        selectedId = 0;
        Dictionary<string, object> avatarDic = GetDictionary(result, "avatar");
        if (avatarDic != null)
        {
            List<object> lockedList = GetList(avatarDic, "lock");
            if (lockedList != null)
            {
                // Null entries are filtered out before ToString, so nulls in the lock list are
                // dropped instead of throwing.
                lockList.AddRange(lockedList.Where(lockedObj => lockedObj != null).Select(lockedObj => lockedObj.ToString()).Select(idStr => PVETools.TryParseInt(idStr)));
            }
            selectedId = GetInt(avatarDic, "select_id");
        }
        return lockList;
    }
    #endregion 头像相关

    #region 背包相关
    /// <summary>
    /// 获取背包数据转化
    /// </summary>
    private static List<PackageBagItem> Convert_GetBagInfo(Dictionary<string,object>result, 
        out List<PackageBagItem> consumableList, 
        out List<PackageBagItem> specialList,
		out List<PackageBagItem> petfoodsList)
    {
        // The four bag sections are parsed the same way, from id and count pairs. Material is
        // returned and the other three go out through parameters, each set to an empty list first,
        // so callers get non-null lists even when bag is absent or malformed.
        List<PackageBagItem> materialList = new List<PackageBagItem>();
        consumableList = new List<PackageBagItem>();
        specialList = new List<PackageBagItem>();
		petfoodsList = new List<PackageBagItem>();
        Dictionary<string, object> dicBag = GetDictionary(result, "bag");
        if (dicBag != null)
        {
            // A missing section gives an empty list through GetList, so only a non-list section is
            // skipped by the checks below.
            List<object> lisMaterialDatas = GetList(dicBag, "material");
            List<object> lisConsumablesDatas = GetList(dicBag, "consumables");
            List<object> lisSpecialDatas = GetList(dicBag, "special");
			List<object> lisPetFoodssDatas = GetList(dicBag, "pet_foods");
            if (lisMaterialDatas != null)
            {
                foreach (object material in lisMaterialDatas)
                {
                    Dictionary<string, object> materialDic = material as Dictionary<string, object>;
                    if (materialDic != null)
                    {
                        PackageBagItem t = new PackageBagItem();
                        t.nItemId = GetInt(materialDic, "id");
                        t.nItemCount = GetInt(materialDic, "count");
                        materialList.Add(t);
                    }
                }
            }
            if (lisConsumablesDatas != null)
            {
                foreach (object consumables in lisConsumablesDatas)
                {
                    Dictionary<string, object> ConsumablesDic = consumables as Dictionary<string, object>;
                    if (ConsumablesDic != null)
                    {
                        PackageBagItem t = new PackageBagItem();
                        t.nItemId = GetInt(ConsumablesDic, "id");
                        t.nItemCount = GetInt(ConsumablesDic, "count");
                        consumableList.Add(t);
                    }
                }
            }
            if (lisSpecialDatas != null)
            {
                foreach (object special in lisSpecialDatas)
                {
                    Dictionary<string, object> specialDic = special as Dictionary<string, object>;
                    if (specialDic != null)
                    {
                        PackageBagItem t = new PackageBagItem();
                        t.nItemId = GetInt(specialDic, "id");
                        t.nItemCount = GetInt(specialDic, "count");
                        specialList.Add(t);
                    }
                }
            }
			// Pet foods use the same id and count layout as the other sections and fill the fourth
			// out list.
			if (lisPetFoodssDatas != null)
			{
				foreach (object special in lisPetFoodssDatas)
				{
					Dictionary<string, object> specialDic = special as Dictionary<string, object>;
					if (specialDic != null)
					{
						PackageBagItem t = new PackageBagItem();
						t.nItemId = GetInt(specialDic, "id");
						t.nItemCount = GetInt(specialDic, "count");
						petfoodsList.Add(t);
					}
				}
			}

        }
        return materialList;
    }
    #endregion 

    private static QQAccountBalanceData Convert_GetBalanceData(Dictionary<string, object> result)
    {
        QQAccountBalanceData data = new QQAccountBalanceData();
        // Reads four account figures from tx_rets. As in Convert_ExpendData, a missing tx_rets
        // yields values parsed from empty strings.
        Dictionary<string, object> dic = GetDictionary(result, "tx_rets");
        if(dic != null)
        {
            data.balance = GetInt(dic, "balance");
            data.first_save = GetInt(dic, "first_save");
            data.gen_balance = GetInt(dic, "gen_balance");
            data.save_amt = GetInt(dic, "save_amt");
        }
        return data;
    }

    /// <summary>
    /// 获取配置版本号相关信息
    /// </summary>
    /// <param name="result">Java Api返回数据</param>
    /// <returns></returns>
    public static FWConfigsVersion Convert_GetConfigurationsVersion(Dictionary<string, object> result)
    {
        FWConfigsVersion config = new FWConfigsVersion();
        config.ConfigType = FWConfigurationType.ConfigsVersion;
        
        // Holds a version number per configuration. Every key except the three handled specially
        // ends up here.
        Dictionary<string, int> dic = new Dictionary<string, int>();
        Dictionary<string, object> subDic = GetDictionary(result, "list");
        if(subDic != null)
        {
            foreach (KeyValuePair<string, object> item in subDic)
            {
                // Entries with an empty key or a null value are skipped before any matching.
                if(!string.IsNullOrEmpty(item.Key) && item.Value != null)
                {
                    if(item.Key.Equals("client_version"))
                    {
                        config.ClientVersion = item.Value.ToString();
                    }
                    else if(item.Key.Equals("client_get_url"))
                    {
                        // client_version and client_get_url are kept as text and are never parsed.
                        config.ClientGetUrl = item.Value.ToString();
                    }
                    else if(item.Key.Equals("force_update"))
                    {
                        // ForceUpdate is true exactly when the value's text is "0". "1" or
                        // anything else gives false.
                        config.ForceUpdate = item.Value.ToString().Equals("0");
                    }
                    else
                    {
                        // Values are parsed as integers, so a non-numeric version text gives
                        // whatever TryParseInt returns for it.
                        dic.Add(item.Key, PVETools.TryParseInt(item.Value.ToString()));
                    }
                }
            }
        }
        config.ConfigsVersionDictionary = dic;
        return config;
    }

    #region 错误码配置
    /// <summary>
    /// 获取网络错误码配置
    /// </summary>
    private static FWHttpErrorConfig Convert_GetHttpErrorConfig(Dictionary<string, object> result)
    {
        FWHttpErrorConfig config = new FWHttpErrorConfig();
        config.ConfigType = FWConfigurationType.HttpErrorConfig;
        Dictionary<int, FWHttpErrorItem> dic = new Dictionary<int, FWHttpErrorItem>();
        Dictionary<string, object> subDic = GetDictionary(result, "list");
        if(subDic != null)
        {
            foreach (KeyValuePair<string, object> item in subDic)
            {
                if(item.Key != null && item.Value != null)
                {
                    Dictionary<string, object> errorDic = item.Value as Dictionary<string, object>;
                    if(errorDic != null)
                    {
                        FWHttpErrorItem errorItem = new FWHttpErrorItem();
                        // An empty key leaves Code at its default. Several such entries would
                        // share one code, and Add throws on the second.
                        if(!string.IsNullOrEmpty(item.Key))
                        {
                            // The error code key drops its first character before parsing.
                            errorItem.Code = GetIdBySubString(item.Key);
                        }
                        errorItem.Message = GetString(errorDic, "msg");
                        errorItem.Description = GetString(errorDic, "desc");
                        dic.Add(errorItem.Code, errorItem);
                    }
                }
            }
        }
        config.ErrorDictionary = dic;
        return config;
    }
    #endregion

    #region 邀请QQ好友奖励
    /// <summary>
    /// 获取邀请QQ好友奖励配置
    /// </summary>
    private static QQInviteRwardConfig Convert_GetInviteQQFriendRewardConfig(Dictionary<string, object> result)
    {
        QQInviteRwardConfig config = new QQInviteRwardConfig();
        config.ConfigType = FWConfigurationType.QQInviteRwardConfig;
        Dictionary<string, List<QQInviteRewardItem>> dic = new Dictionary<string, List<QQInviteRewardItem>>();
        Dictionary<string, object> subDic = GetDictionary(result, "list");
        if(subDic != null)
        {
            foreach (KeyValuePair<string, object> item in subDic)
            {
                // Each key names one reward entry and maps to a list of rewards. Keys that are
                // empty, or whose value is not a list, are skipped.
                List<object> rewardList = item.Value as List<object>;
                if(!string.IsNullOrEmpty(item.Key) && rewardList != null)
                {
                    List<QQInviteRewardItem> rewards = new List<QQInviteRewardItem>();
                    foreach (object obj in rewardList)
                    {
                        Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                        if(objDic != null)
                        {
                            QQInviteRewardItem reward = new QQInviteRewardItem();
                            reward.rewardID = GetInt(objDic, "goods_id");
                            reward.rewardCount = GetInt(objDic, "count");
                            // requiredInviteCount is the key with its first character dropped,
                            // while itemID keeps the whole key, so both describe the same entry. A
                            // key whose tail is "5" gives a required count parsed from "5".
                            reward.requiredInviteCount = GetIdBySubString(item.Key);
                            reward.itemID = item.Key;
                            rewards.Add(reward);
                        }
                    }
                    dic.Add(item.Key, rewards);
                }
            }
        }
        config.QQInviteRewardDic = dic;
        return config;
    }
    #endregion
    
    #region 好友相关
    //好友列表
    private static List<FWUIUserData> Convert_GetFriends(Dictionary<string, object> result)
    {
        List<FWUIUserData> list = new List<FWUIUserData>();
        // One user is built per object in the "friends" array. Null and non-object entries are
        // skipped.
        List<object> friends = GetList(result, "friends");
        if(friends != null)
        {
            foreach (object obj in friends) 
            {
                if(obj != null)
                {
                    Dictionary<string, object> user = obj as Dictionary<string, object>;
                    if(user != null)
                    {
                        FWUIUserData uiuser = new FWUIUserData();
                        uiuser.id = GetInt(user, "uid");
                        uiuser.name = GetString(user, "name");
                        uiuser.avatarId = GetInt(user, "avatar_id");
                        uiuser.qqId = GetString(user, "openid");                                //qqid
                        // ladder_level is read from the fragment field, as in Convert_GetMyInfo.
                        uiuser.ladder_level = GetInt(user, "fragment");
                        uiuser.sendHeartRemainTime = GetInt(user, "left_time");
                        uiuser.score = GetInt(user, "score");
                        uiuser.totalCombatPower = GetInt(user, "total_combat_force");
                        // Building combat power is stored as three entries in a fixed order:
                        // barracks, smithery, turret. A missing every_page_combat_force still
                        // gives an empty dictionary and all three entries; only a non-object value
                        // leaves the list unset.
                        Dictionary<string, object> dicBuildingCombatPower = GetDictionary(user, "every_page_combat_force");
                        if(dicBuildingCombatPower != null)
                        {
                            uiuser.listBuildingCombatPower = new List<FWBuildingCombatPower>();
                            FWBuildingCombatPower buildingCombatPower;
                            buildingCombatPower = new FWBuildingCombatPower()
                            {
                                 BuildType = BuildType.barracks,
                                 CombatPower = GetInt(dicBuildingCombatPower, "barracks")
                            };
                            uiuser.listBuildingCombatPower.Add(buildingCombatPower);
                            buildingCombatPower = new FWBuildingCombatPower()
                            {
                                 BuildType = BuildType.smithery,
                                 CombatPower = GetInt(dicBuildingCombatPower, "smithery")
                            };
                            uiuser.listBuildingCombatPower.Add(buildingCombatPower);
                            buildingCombatPower = new FWBuildingCombatPower()
                            {
                                 BuildType = BuildType.turret,
                                 CombatPower = GetInt(dicBuildingCombatPower, "turret")
                            };
                            uiuser.listBuildingCombatPower.Add(buildingCombatPower);
                        }
                        Dictionary<string, object> dicPetCombatPower = GetDictionary(user, "pets_combat_force");
                        if(dicPetCombatPower != null)
                        {
                            uiuser.listPetCombatPower = new List<FWPetCombatPower>();
                            // One entry per pet key, in the order the dictionary enumerates.
                            foreach (KeyValuePair<string, object> petidAndCombatPower in dicPetCombatPower)
                            {
                                FWPetCombatPower petCombatPower;
                                petCombatPower = new FWPetCombatPower();
                                // The pet id drops its key's first character through Substring(1).
                                // An empty key makes Substring throw ArgumentOutOfRangeException.
                                petCombatPower.PetId = PVETools.TryParseInt(petidAndCombatPower.Key.ToString().Substring(1));
                                petCombatPower.CombatPower = PVETools.TryParseInt(petidAndCombatPower.Value.ToString());
                                uiuser.listPetCombatPower.Add(petCombatPower);
                            }
                        }
                        else
                        {
                            // Reached only when pets_combat_force exists but is not an object,
                            // since a missing key returns an empty dictionary.
                            Logs.Log("dicPetCombatPower == null");
                        }
                        list.Add(uiuser);
                    }
                }
            }
        }
        return list;
    }
    #endregion

    #region 邮件相关
    /// <summary>
    /// 获取邮件列表
    /// </summary>
    private static List<UIMail> Convert_GetMail(Dictionary<string, object> result, out int nowTime)
    {
        // nowTime comes from the top-level now field and is returned beside the mail list.
        nowTime = GetInt(result, "now");
        List<UIMail> mailList = new List<UIMail>();
        List<object> emails = GetList(result, "email");
        if(emails != null)
        {
            foreach (object obj in emails)
            {
                if(obj != null)
                {
                    Dictionary<string, object> mailDic = obj as Dictionary<string, object>;
                    if(mailDic != null)
                    {
                        UIMail mail = new UIMail();
                        mail.id = GetInt(mailDic, "mid");
                        string mailType = GetString(mailDic, "type");
                        // friend mail and the award, task and event types read icon_id. notice
                        // gets no icon, and any other type is treated as System without an icon.
                        switch (mailType)
                        {
                            case "friend":
                                mail.type = UIMailType.Friend;
                                mail.iconId = GetString(mailDic, "icon_id");
                                break;
                            case "award":
                            case "task":
                            case "event":
                                mail.type = UIMailType.System;
                                mail.iconId = GetString(mailDic, "icon_id");
                                break;
                            case "notice":
                                mail.type = UIMailType.Notice;
                                break;
                            default:
                                mail.type = UIMailType.System;
                                break;
                        }
                        mail.Message = GetString(mailDic, "message");
                        mail.expire = GetInt(mailDic, "expire");
                        mail.from = GetInt(mailDic, "from");
                        mail.to = GetInt(mailDic, "to");
                        // state is cast straight to UIMailState, so the numbers must match that
                        // enum's values.
                        mail.state = (UIMailState)GetInt(mailDic, "state");
                        mail.title = GetString(mailDic, "title");
                        // A missing award key gives an empty list, so listReword is set to an
                        // empty list. Only a non-list value leaves it unset.
                        List<object> awardList = GetList(mailDic, "award");
                        if(awardList != null)
                        {
                            List<UIMail.MailReceiveData> rewards = new List<UIMail.MailReceiveData>();
                            foreach (object awardObj in awardList)
                            {
                                Dictionary<string, object> awardDic = awardObj as Dictionary<string, object>;
                                if(awardDic != null)
                                {
                                    UIMail.MailReceiveData receiveData;
                                    receiveData = new UIMail.MailReceiveData();
                                    // The reward kind is read from the award's type field into
                                    // rewards, beside its count.
                                    receiveData.rewards = GetInt(awardDic, "type");
                                    receiveData.count = GetInt(awardDic, "count");
                                    rewards.Add(receiveData);
                                }
                            }
                            mail.listReword = rewards;
                        }
                        mailList.Add(mail);
                    }
                }
            }
        }
        return mailList;
    }
    #endregion

    #region 商城相关
    /// <summary>
    /// 获取商城商品列表
    /// </summary>
    private static List<MarketGoods> Convert_GetMarket(Dictionary<string, object> result, out List<MarketGoodsTitleData> marketGoodsTitleList)
    {
        // The out list is assigned first, so it is set whatever page_title_map contains.
        marketGoodsTitleList = new List<MarketGoodsTitleData>();
        List<object> titleList = GetList(result, "page_title_map");
        if(titleList != null)
        {
            foreach (object obj in titleList)
            {
                Dictionary<string, object> titleDic = obj as Dictionary<string, object>;
                if(titleDic != null)
                {
                    MarketGoodsTitleData titleData = new MarketGoodsTitleData();
                    titleData.nPage = GetInt(titleDic, "page");
                    titleData.title = GetString(titleDic, "title");
                    marketGoodsTitleList.Add(titleData);
                }
            }
        }
        List<MarketGoods> goodsList = new List<MarketGoods>();
        // Each market object becomes a MarketGoods. money_type is cast straight to UIPayment.
        List<object> marketList = GetList(result, "market");
        if(marketList != null)
        {
            foreach (object obj in marketList)
            {
                Dictionary<string, object> goodsDic = obj as Dictionary<string, object>;
                if(goodsDic != null)
                {
                    MarketGoods goods = new MarketGoods();
                    goods.nGoodsId = GetInt(goodsDic, "id");
                    goods.nGoods_Count = GetInt(goodsDic, "market_count");
                    goods.PayMent = (UIPayment)GetInt(goodsDic, "money_type");
                    goods.nGoods_Show = GetInt(goodsDic, "market_show");
                    goods.nGoods_Time = GetInt(goodsDic, "market_time");
                    goods.nGoods_Price = GetInt(goodsDic, "market_price");
                    goods.nGoods_priority = GetInt(goodsDic, "market_priority");
                    goods.nGoods_Type = GetInt(goodsDic, "goods_class");
                    goods.nGoods_Page = GetInt(goodsDic, "page");
                    goods.nGoods_off = GetInt(goodsDic, "market_off");
                    goodsList.Add(goods);
                }
            }
        }
        return goodsList;
    }
    #endregion

    #region 用户信息
    /// <summary>
    /// 获取玩家自身信息
    /// </summary>
    private static FWUIUserData Convert_GetMyInfo(Dictionary<string, object> result)
    {
        // Copies the player's profile fields one by one from the top level of result. Absent keys
        // parse from empty strings.
        FWUIUserData userData = new FWUIUserData();
        userData.name = GetString(result, "name");
        // Creation and server times are read as long, most counters as int.
        userData.createTime = GetLong(result, "ctime");
        userData.serverTime = GetLong(result, "server_time");
        userData.coin = GetInt(result, "coin");
        userData.diamond = GetInt(result, "diamond");
        userData.level = GetInt(result, "level");
        userData.exper = GetInt(result, "exp");
        userData.score = GetInt(result, "score");
        userData.bagSize = GetInt(result, "bag_size");
        userData.avatarId = GetInt(result, "avatar_id");
        userData.ladder_level = GetInt(result, "fragment");
        userData.qqId = GetString(result, "openid");
        userData.globalRank = GetInt(result, "global_ranking");
        userData.bestRank = GetInt(result, "best_rank");
        userData.totalCount = GetInt(result, "total");
        userData.winnerCount = GetInt(result, "won");
        userData.singledTotalCount = GetInt(result, "singled_total");
        userData.singledWonCount = GetInt(result, "singled_won");
        userData.teamTotalCount = GetInt(result, "team_total");
        userData.teamWonCount = GetInt(result, "team_won");
        userData.meleeTotalCount = GetInt(result, "melee_total");
        userData.meleeWonCount = GetInt(result, "melee_won");
        userData.normalTotalCount = GetInt(result, "normal_total");
        userData.normalWonCount = GetInt(result, "normal_won");
        userData.seizeTotalCount = GetInt(result, "seize_total");
        userData.seizeWonCount = GetInt(result, "seize_won");
        userData.scoreTotalCount = GetInt(result, "score_total");
        userData.scoreWonCount = GetInt(result, "score_won");
        userData.maxPower = GetInt(result, "grow_power_caps");
        userData.power = GetInt(result, "power");
        userData.power_past_time = GetInt(result, "power_past_time");
        userData.power_recover_time = GetInt(result, "power_recover_time");
        userData.unreadMailCount = GetInt(result, "unread_mail_count");
        userData.inviteAmount = GetInt(result, "invite_amount");
        userData.sendPowerAmount = GetInt(result, "send_power_count");
        userData.unlimited_power_expires = GetInt(result, "unlimited_power_expires");
        userData.pveLevelProgress = GetInt(result, "pve_progress");
        // limit_send_power and limit_read_power are nested objects, each looked up twice. A
        // missing one gives an empty dictionary; a non-object one gives null, and GetInt then
        // throws.
        userData.limitSendPower = GetInt(GetDictionary(result, "limit_send_power"), "count");
        userData.maxSendPower = GetInt(GetDictionary(result, "limit_send_power"), "max");
        userData.limitReadPower = GetInt(GetDictionary(result, "limit_read_power"), "count");
        userData.maxReadPower = GetInt(GetDictionary(result, "limit_read_power"), "max");
        userData.gender = GetInt(result, "gender");
        userData.changedName = GetInt(result, "changed_name");
        userData.totalCombatPower = GetInt(result, "total_combat_force");
        // The last explore and PVP times are read as long like the creation time.
        userData.LastPetExploreTime = GetLong(result, "last_explore_time");
        userData.LastPVPWithPetTime = GetLong(result, "last_pvp_with_pet_time");
        userData.LastPVPInRuneMap = GetLong(result, "last_hierogram_map_time");

        // Building combat power follows the same fixed barracks, smithery, turret order as in
        // Convert_GetFriends.
        Dictionary<string, object> dicBuildingCombatPower = GetDictionary(result, "every_page_combat_force");
        if(dicBuildingCombatPower != null)
        {
            userData.listBuildingCombatPower = new List<FWBuildingCombatPower>();
            FWBuildingCombatPower buildingCombatPower;
            buildingCombatPower = new FWBuildingCombatPower()
            {
                 BuildType = BuildType.barracks,
                 CombatPower = GetInt(dicBuildingCombatPower, "barracks")
            };
            userData.listBuildingCombatPower.Add(buildingCombatPower);
            buildingCombatPower = new FWBuildingCombatPower()
            {
                 BuildType = BuildType.smithery,
                 CombatPower = GetInt(dicBuildingCombatPower, "smithery")
            };
            userData.listBuildingCombatPower.Add(buildingCombatPower);
            buildingCombatPower = new FWBuildingCombatPower()
            {
                 BuildType = BuildType.turret,
                 CombatPower = GetInt(dicBuildingCombatPower, "turret")
            };
            userData.listBuildingCombatPower.Add(buildingCombatPower);
        }

        Dictionary<string, object> petsDic = GetDictionary(result, "pets");
        if(petsDic != null)
        {
            FWPetInfoInUserData petInfo = new FWPetInfoInUserData();
            List<int> unlockedPetIdList = new List<int>();
            // pets.unlock is a list of prefixed pet ids and pets.fighted a single prefixed id.
            // Both drop their first character.
            List<object> unlockList = GetList(petsDic, "unlock");
            if(unlockList != null)
            {
                foreach (object obj in unlockList)
                {
                    int petId = GetIdBySubString(obj.ToString());
                    unlockedPetIdList.Add(petId);
                }
            }
            petInfo.UnlockedPetIdList = unlockedPetIdList;
            petInfo.FightingPetId = GetIdBySubString(GetString(petsDic, "fighted"));
            // petInfo is replaced only when pets is present as an object, which includes a missing
            // key read as an empty dictionary.
            userData.petInfo = petInfo;
        }

        // listBuff is created whenever buff is a list, including the empty list that a missing key
        // gives.
        List<object> buffList = GetList(result, "buff");
        if(buffList != null)
        {
            userData.listBuff = new List<UIPropsItem>();
            foreach (object obj in buffList)
            {
                Dictionary<string, object> buffDic = obj as Dictionary<string, object>;
                if(buffDic != null)
                {
                    UIPropsItem buff = new UIPropsItem();
                    buff.type = GetInt(buffDic, "id");
                    buff.count = GetInt(buffDic, "count");
                    userData.listBuff.Add(buff);
                }
            }
        }

        List<object> receiveLog = GetList(result, "receive_log");
        // Each received entry is turned back into text with "A" in front, so a receive_log of [3,
        // 7] gives "A3" and "A7". listReceived is not created here, so it comes from the
        // FWUIUserData constructor.
        List<int> receivedList = receiveLog != null ?
            receiveLog.Select(receiveObj => receiveObj.ToString()).Select(countObj => PVETools.TryParseInt(countObj)).ToList() : null;
        if(receivedList != null && receivedList.Count > 0)
        {
            foreach (int received in receivedList)
            {
                userData.listReceived.Add("A" + received);
            }
        }

        // Pet combat power is parsed the same way as in Convert_GetFriends, with the same log line
        // when the value is not an object.
        Dictionary<string, object> dicPetCombatPower = GetDictionary(result, "pets_combat_force");
        if(dicPetCombatPower != null)
        {
            userData.listPetCombatPower = new List<FWPetCombatPower>();
            foreach (KeyValuePair<string, object> petidAndCombatPower in dicPetCombatPower)
            {
                FWPetCombatPower petCombatPower;
                petCombatPower = new FWPetCombatPower();
                petCombatPower.PetId = PVETools.TryParseInt(petidAndCombatPower.Key.ToString().Substring(1));
                petCombatPower.CombatPower = PVETools.TryParseInt(petidAndCombatPower.Value.ToString());
                userData.listPetCombatPower.Add(petCombatPower);
            }
        }
        else
        {
            Logs.Log("dicPetCombatPower == null");
        }
        return userData;
    }
    #endregion
    
    #region 建筑物growth
    /// <summary>
    /// 获取建造状态
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private static BuildGrowthData Convert_GetGrowthStatus(Dictionary<string, object> result)
    {
        // Builds the current building state per BuildType from the growth_system array. Pages and
        // stages are sized from the stored BuildConfig, so the GetAllBuildingConfig response must
        // already have been saved.
        BuildGrowthData buildData = new BuildGrowthData();

        List<object> listGrowthSystem = GetList(result, "growth_system"); //构建物工程系统
        if (null != listGrowthSystem)
        {
            foreach(object objGrowthSystem  in listGrowthSystem)
            {
                Dictionary<string, object> dicGrowSystem = objGrowthSystem as Dictionary<string, object>;
                if (null != dicGrowSystem)
                {
                    // The name field is parsed as a BuildType member name. An unknown name throws
                    // ArgumentException.
                    BuildType buildType = (BuildType)Enum.Parse(typeof(BuildType), GetString(dicGrowSystem, "name")); //需要根据建筑类型命名的键值

                    Dictionary<string, object> infoDic = GetDictionary(dicGrowSystem, "info");
                    if(infoDic != null)
                    {
                        // select_page is stored as given, without checking it against pageCount.
                        int selectpage = GetInt(infoDic, "select_page");
                        // The page count is read from the level 1, page 1, stage 1 entry of the
                        // stored building config. That entry must exist for this type, or the
                        // lookup fails.
                        int pageCount = ConfigurationManager.Instance.BuildConfig.BuildingConfig[
                                        new FWBuildIndex(){ BuildType = buildType, Level = 1, Page = 1, StageId = 1}].MaxPage;
                        Dictionary<int, BuildGrowthData.PageData> dic = new Dictionary<int, BuildGrowthData.PageData>();
                        // Pages are numbered from 1 and read from keys P1, P2 and so on. With
                        // MaxPage 3, keys P1 to P3 are read, and any further page keys in the
                        // response are ignored.
                        for(int pageIndex = 1; pageIndex <= pageCount; pageIndex ++)
                        {
                            Dictionary<string, object> subInfoDic = GetDictionary(infoDic, "P" + pageIndex);
                            // The stage count of each page comes from that page's level 1, stage 1
                            // entry.
                            int stageCount = ConfigurationManager.Instance.BuildConfig.BuildingConfig[
                                            new FWBuildIndex(){ BuildType = buildType, Level = 1, Page = pageIndex, StageId = 1}].MaxStage;
                            Dictionary<int, int> subdic = new Dictionary<int, int>();
                            for(int stageIndex = 1; stageIndex <= stageCount; stageIndex++)
                            {
                                // Stage levels come from keys S1 to Sn of the page object. A
                                // missing page object gives an empty dictionary, so every stage
                                // reads from an empty string.
                                subdic.Add(stageIndex, GetInt(subInfoDic, "S" + stageIndex));
                            }
                            int selectStage = GetInt(subInfoDic, "select_stage");
                            int highestStage = GetInt(subInfoDic, "highest_stage");
                            int combatPower = GetInt(subInfoDic, "combat_force");
                            BuildGrowthData.PageData pageData = new BuildGrowthData.PageData()
                            {
                                stageLevels = subdic,
                                selectStage = selectStage,
                                highestStage = highestStage,
                                combatForce = combatPower,
                            };
                            dic.Add(pageIndex, pageData);
                        }

                        BuildGrowthData.TypeData typeData = new BuildGrowthData.TypeData();
                        typeData.selectpage = selectpage;
                        typeData.data = dic;
                        // Buildgrowthdata.Add throws if the same building name appears twice in
                        // growth_system.
                        buildData.Buildgrowthdata.Add(buildType, typeData);
                    }
         
                }
            }
        }

        return buildData;
    }
    #endregion
    
    #region 排行榜相关(PVP)
    //排名列表
    private static List<UIUserRankItem> Convert_GetRanking(Dictionary<string,object>result, out string rankType, out UIUserRankItem selfData)
    {
        // rankType is taken from the response's type field and passed on with the table in the
        // broadcast.
        rankType = GetString(result, "type");
        List<object> table = GetList(result, "table");
        List<UIUserRankItem> rankList = new List<UIUserRankItem>();
        if (table != null)
        {
            foreach(object obj in table) 
            {
                Dictionary<string, object> dic = obj as Dictionary<string, object>;
                if(dic != null) 
                {
                    UIUserRankItem item;
                    item = new UIUserRankItem();
                    item.userId = GetInt(dic, "uid");
                    item.nickName = GetString(dic, "name");
                    item.score = GetInt(dic, "score");
                    // rank comes from ranking, while beforeTodayLastRank and currentRank are read
                    // as separate fields.
                    item.rank = GetInt(dic, "ranking");
                    item.ladder_level = GetInt(dic, "fragment");
                    item.avatarId = GetInt(dic, "avatar_id");
					item.beforeTodayLastRank = GetInt(dic, "before_today_last_rank");
					item.currentRank = GetInt(dic, "current_rank");
                    rankList.Add(item);
                }
            }
        }
        // selfData is created even without a self entry. A missing self still gives score and rank
        // parsed from empty strings; only a non-object self leaves them at their defaults.
        selfData = new UIUserRankItem();
        Dictionary<string, object> self = GetDictionary(result, "self");
        if(self != null)
        {
            selfData.score = GetInt(self, "score");
            selfData.rank = GetInt(self, "ranking");
        }
        return rankList;
    }
    #endregion

    /// <summary>
    /// 好友送体力奖励配置表
    /// </summary>
    /// <returns></returns>
    private static SendPowerRewardConfig Convert_GetSendPowerAwardRule(Dictionary<string,object>result)
    {
        SendPowerRewardConfig config = new SendPowerRewardConfig();
        Dictionary<string, List<SendPowerRewardItem>> dic = new Dictionary<string, List<SendPowerRewardItem>>();

        Dictionary<string, object> subDic = GetDictionary(result, "list");
        if(subDic != null)
        {
            foreach (KeyValuePair<string, object> item in subDic)
            {
                // Each key maps to an object whose award list holds goods_id and count pairs. The
                // key is kept as it is.
                Dictionary<string, object> rootSubDic = item.Value as Dictionary<string, object>;
                if(rootSubDic != null)
                {
                    List<object> rewardList = GetList(rootSubDic, "award");
                    if(rewardList != null)
                    {
                        List<SendPowerRewardItem> rewards = new List<SendPowerRewardItem>();
                        foreach (object obj in rewardList)
                        {
                            Dictionary<string, object> objDic = obj as Dictionary<string, object>;
                            if(objDic != null)
                            {
                                SendPowerRewardItem reward = new SendPowerRewardItem();
                                reward.rewardID = GetInt(objDic, "goods_id");
                                reward.rewardCount = GetInt(objDic, "count");
                                rewards.Add(reward);
                            }
                        }
                        // A key whose award list is missing gets an empty reward list. A key whose
                        // award is not a list is left out.
                        dic.Add(item.Key, rewards);
                    }
                }
            }
        }
        config.SendPowerRewardDic = dic;
        return config;
    }
    #region 成就系统

    #region 成就奖励领取记录
    /// <summary>
    /// 成就奖励领取记录
    /// </summary>
    private static AchievementAwardReceiveRecordData Convert_RequestAchievementAwardGetRecord(Dictionary<string,object> result)
    {
        AchievementAwardReceiveRecordData data = new AchievementAwardReceiveRecordData();
        var dic = GetDictionary(result, "list");
        // The keys here are Pandect, PVE and PVP with capitals, unlike the keys read by
        // Convert_RequestAchievementInfo.
        var summaryList = GetList(result, "Pandect");
        // convertStringList casts every element to string, so each element must be a string or
        // null.
        var summaryListStringList = convertStringList(summaryList);
        var pveList = GetList(result, "PVE");
        var pveListStringList = convertStringList(pveList);
        var pvpList = GetList(result, "PVP");
        var pvpListStringList = convertStringList(pvpList);
        data.summaryList = summaryListStringList;
        data.pveList = pveListStringList;
        data.pvpList = pvpListStringList;
        return data;
    }
    #endregion

    #region 成就系统总信息
    /// <summary>
    /// 成就系统总信息
    /// </summary>
    private static AchievementInfoData Convert_RequestAchievementInfo(Dictionary<string, object> result)
    {
        // Reads three sections, pandect, pve and pvp. Each has a list of achievement states as
        // integers, plus totals for the section.
        AchievementInfoData data = new AchievementInfoData();
        {
        var pandect = GetDictionary(result, "pandect");
        var specialData = GetDictionary(pandect, "list");
        // Every value under list is parsed with int.Parse, which throws FormatException on
        // non-integer text. A missing list gives an empty dictionary and so an empty statusDict.
        data.summaryData.statusDict = specialData.ToDictionary(k => k.Key, k => int.Parse(k.Value.ToString()));
        data.summaryData.score = GetInt(pandect, "score");
        data.summaryData.totalScore = GetInt(pandect, "total_score");
        }
        {
            var pve = GetDictionary(result, "pve");
            var specialData = GetDictionary(pve, "list");
            data.pveData.statusDict = specialData.ToDictionary(k => k.Key, k => int.Parse(k.Value.ToString()));
            // The PVE section adds only the number of stars earned.
            data.pveData.starNumGot = GetInt(pve, "stars");
        }
        {
            var pvp = GetDictionary(result, "pvp");
            var specialData = GetDictionary(pvp, "list");
            data.pvpData.statusDict = specialData.ToDictionary(k => k.Key, k => int.Parse(k.Value.ToString()));
            var pvp_achievement = GetDictionary(pvp, "pvp_achievement");
            // Names and Valuess are paired by position and both hold 15 entries. The loop takes
            // its length from Names, so a name added without a value at the same index throws
            // IndexOutOfRangeException.
            string[] Names = { "total", "melee_total", "normal_total", "won", "melee_won", "normal_won"
                                     , "singled_total", "seize_total", "score_total", "singled_won", "score_won", "seize_won"
                                     , "team_total", "team_won", "score" };
            AchievementInfoData.PVPData.ValueData[] Valuess = {
                data.pvpData.total, data.pvpData.meleeTotal, data.pvpData.normalTotal, data.pvpData.won, data.pvpData.meleeWon, data.pvpData.normalWon
                , data.pvpData.singledTotal, data.pvpData.seizeTotal, data.pvpData.scoreTotal, data.pvpData.singledWon, data.pvpData.scoreWon, data.pvpData.seizeWon
                , data.pvpData.teamTotal, data.pvpData.teamWon, data.pvpData.score };
            int count = Names.Count();
            for (int i = 0; i < count; i++)
            {
                string Name = Names[i];
                AchievementInfoData.PVPData.ValueData Values = Valuess[i];
                // Each element receives the parsed value and, as its description, the field name
                // it was read from.
                Values.value = GetInt(pvp_achievement, Name);
                Values.description = Name;
            }
        }

        return data;
    }
    #endregion

    #region 成就配置表
    /// <summary>
    /// 成就配置表
    /// </summary>
    private static AchievementConfig Convert_RequestAchievementConfig(Dictionary<string, object> result)
    {
        // Reads the pve, pvp and pandect sections of list into pveList, pvpList and summaryList.
        // The index i, not the key, picks the target list, so the order of keysList must match the
        // if chain below.
        AchievementConfig data = new AchievementConfig();
        Dictionary<string, object> dicTotal = GetDictionary(result, "list");
        List<string> keysList = new List<string>();
        keysList.Add("pve");
        keysList.Add("pvp");
        keysList.Add("pandect");
        for(int i = 0; i <keysList.Count; i ++)
        {
            var key = keysList[i];
        var dicSpecial = GetDictionary(dicTotal, key);
            List<AchievementConfig.AchievementItem> enterList = new List<AchievementConfig.AchievementItem>();
        foreach (var item in dicSpecial)
        {
            AchievementConfig.AchievementItem model = new AchievementConfig.AchievementItem();
                model.key = item.Key;
                // Looking the item up again by key gives the same object as item.Value, cast to a
                // dictionary.
                var subDic = GetDictionary(dicSpecial, item.Key);
                model.threshold = GetInt(subDic, "threshold");
                model.desc = GetString(subDic, "desc");
                model.score = GetInt(subDic, "score");
                model.type = GetString(subDic, "type");
                // A missing award gives an empty list, so the achievement has no awards. A
                // non-list value is skipped the same way.
                var awardList = GetList(subDic, "award");
                if (awardList != null)
                {
                    foreach (var obj in awardList)
                    {
                        var objDic = obj as Dictionary<string, object>;
                        if (objDic != null)
                        {
                            var award = new AchievementConfig.AchievementItem.Award();
                            award.goodsID = GetInt(objDic, "goods_id");
                            award.count = GetInt(objDic, "count");
                            model.awardList.Add(award);
                        }
                    }
                }
                enterList.Add(model);
            }
            if (i == 0)
            {
                data.pveList = enterList;
            }
            else if (i == 1)
            {
                data.pvpList = enterList;
            }
            else if (i == 2)
            {
                data.summaryList = enterList;
            }
        }
        return data;
    }
    #endregion

    #endregion

    #region 任务
    /// <summary>
    /// 获取任务列表
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private static List<MissionData> Convert_GetTask(Dictionary<string, object> result)
    {
        // Each task object becomes a MissionData with its rewards.
        List<MissionData> missionlist = new List<MissionData>();
        List<object> taskDatalist = GetList(result, "task");
        if (taskDatalist != null)
        {
            foreach (var obj in taskDatalist)
            {
                Dictionary<string, object> taskdataDic = obj as Dictionary<string, object>;
                if (taskdataDic != null)
                {
                    MissionData missionData = new MissionData();
                    missionData.missionID = GetInt(taskdataDic, "tid");
                    // tid is also used as the DailyTaskType value, so task ids must match that
                    // enum's numbering.
                    missionData.dailyTaskType = (DailyTaskType)missionData.missionID;
                    missionData.missionCount = GetInt(taskdataDic, "count");
                    missionData.missionCompleteCount = GetInt(taskdataDic, "complete");
                    missionData.missionDescribe = GetString(taskdataDic, "text");
                    // refreshStatus is true only for the exact text "True", which is what a boxed
                    // bool true prints. "true" or "1" give false.
                    missionData.refreshStatus = GetString(taskdataDic, "refresh").Equals("True");      //刷新标志

                    List<MissionData.RewardInfo> lists = new List<MissionData.RewardInfo>();  //奖励个数
                    List<object> listRewads = GetList(taskdataDic, "award");
                    if (listRewads != null)
                    {
                        foreach (var rewads in listRewads)
                        {
                            Dictionary<string, object> subRewardsList = rewads as Dictionary<string, object>;
                            if (subRewardsList != null)
                            {
                                MissionData.RewardInfo rewardInfo = new MissionData.RewardInfo();
                                // Reward item ids come from the award's type field.
                                rewardInfo.itemId = GetInt(subRewardsList, "type");
                                rewardInfo.rewardCount = GetInt(subRewardsList, "count");
                                lists.Add(rewardInfo);
                            }
                        }
                    }
                    missionData.rewardList = lists;
                    missionlist.Add(missionData);
                }
            }
        }
        return missionlist;
    }
    #endregion
      /// <summary>
      /// 随机昵称
      /// </summary>
    public static string Convert_GetRandomNickName(Dictionary<string, object> result)
    {
        // Returns an empty string when nickname is absent or null.
        return GetString(result, "nickname");
    }
    /// <summary>
    /// 修改昵称
    /// </summary>
    public static string Convert_ChangeNickName(Dictionary<string, object> result)
    {
        // Same lookup as the random nickname. The server's echoed name is returned, or an empty
        // string.
        return GetString(result, "nickname");
    }
    #region GetInfo
    /// <summary>
    /// Returns the value under key as a dictionary. An absent key gives a new empty dictionary, and
    /// a value that is present but not a Dictionary&lt;string, object&gt; gives null. A null
    /// dictionary argument throws NullReferenceException, so a chain of lookups fails at the first
    /// level that is not an object.
    /// </summary>
    private static Dictionary<string, object> GetDictionary(Dictionary<string, object> dictionary, string key) 
    {
        if (dictionary.ContainsKey(key))
            return dictionary[key] as Dictionary<string, object>;
        else
            return new Dictionary<string, object>();
    }
    /// <summary>
    /// Parses GetString's text with PVETools.TryParseInt, so a missing key and a null value both
    /// reach TryParseInt as an empty string.
    /// </summary>
    private static int GetInt(Dictionary<string, object> dictionary, string key)
    {
        return PVETools.TryParseInt(GetString(dictionary, key));
    }
    /// <summary>
    /// Same rules as GetDictionary: an absent key gives an empty list, and a value that is not a
    /// list gives null.
    /// </summary>
    private static List<object> GetList(Dictionary<string, object> dictionary, string key)
    {
        if (dictionary.ContainsKey(key))
            return dictionary[key] as List<object>;
        else
            return new List<object>();
    }
    /// <summary>
    /// Parses GetString's text with PVETools.TryParseLong, so missing and null values arrive as an
    /// empty string.
    /// </summary>
    private static long GetLong(Dictionary<string, object> dictionary, string key) 
    {
        return PVETools.TryParseLong(GetString(dictionary, key));
    }
    /// <summary>
    /// Uses ToString on the stored object, so numbers, booleans and strings all become text. A
    /// missing key or a null value gives string.Empty.
    /// </summary>
    private static string GetString(Dictionary<string, object> dictionary, string key)
    {
        if (dictionary.ContainsKey(key) && dictionary[key] != null)
        {
            return dictionary[key].ToString();
        }
        else
        {
            return string.Empty;
        }  
    }

    /// <summary>
    /// Each element is cast with (string), so a non-string element throws InvalidCastException. A
    /// null list makes Select throw ArgumentNullException.
    /// </summary>
    public static List<string> convertStringList(List<object> objList)
    {
        return objList.Select(s => (string)s).ToList();
    }
    #endregion

    /// <summary>
    /// Fills the schedule's server time and wcnt. When enable_times has at least one entry, it
    /// replaces the content's time windows with start and end pairs; an empty or missing list
    /// leaves enableTimeList untouched.
    /// </summary>
    private static void ParseCommon(Dictionary<string, object> scheduleDic, Dictionary<string, object> contentDic, ActiveItem activeData)
    {
        activeData.schedule.serverTime = GetLong(scheduleDic, "server_time");
        activeData.schedule.wcnt = GetInt(scheduleDic, "wcnt");
        List<object> listEnableTimes = GetList(contentDic, "enable_times");
        if ((listEnableTimes != null) && (listEnableTimes.Count > 0))
        {
            List<EnableTime> enableTimeList = new List<EnableTime>();
            foreach (var item in listEnableTimes)
            {
                Dictionary<string, object> subDic = item as Dictionary<string, object>;
                // Field-by-field assignment without new works only because EnableTime is a struct
                // and these two fields are all it has.
                EnableTime enableTime;
                // An element that is not an object leaves subDic null, and GetInt then throws.
                enableTime.startTime = GetInt(subDic, "start");
                enableTime.endTime = GetInt(subDic, "end");
                enableTimeList.Add(enableTime);
            }
            activeData.activeContent.enableTimeList = enableTimeList;
        }
    }

    /// <summary>
    /// Turns each key of the award object into a reward list through AddRewardInfo. A null award
    /// object gives null instead of an empty dictionary.
    /// </summary>
    private static Dictionary<string, List<ActiveRewardInfo>> ParseLoginReward(Dictionary<string, object> awardDic)
    {
        if (awardDic != null)
        {
            Dictionary<string, List<ActiveRewardInfo>> dic = new Dictionary<string, List<ActiveRewardInfo>>();
            foreach (var item in awardDic)  //一一遍历所有类型
            {
                // Looking up the same key again gives item.Value as a list. AddRewardInfo skips
                // keys whose value is not a list.
                List<object> rewardList = GetList(awardDic, item.Key);
                AddRewardInfo(dic, rewardList, item.Key);
            }
            return dic;
        }
        return null;
    }

    /// <summary>
    /// War machine activities use exactly the ParseCommon parsing, with no fields of their own.
    /// </summary>
    private static void ParseWarMachine(Dictionary<string, object> scheduleDic, Dictionary<string, object> contentDic, ActiveItem activeData)
    {
        ParseCommon(scheduleDic, contentDic, activeData);
    }

    /// <summary>
    /// receiveLogs is always a new list, empty when a4_receive_log is absent. Each entry is parsed
    /// through ToString.
    /// </summary>
    private static ActiveReceiveData Convert_ActiveReward(Dictionary<string, object> result)
    {
        ActiveReceiveData activeData = new ActiveReceiveData();
        List<object> listA4ReceiveLog = GetList(result, "a4_receive_log");
        activeData.activeID = GetInt(result, "aid");
        activeData.receiveLogs = new List<int>();
        if (null != listA4ReceiveLog)
        {
            foreach (var objLog in listA4ReceiveLog)
            {
                activeData.receiveLogs.Add(PVETools.TryParseInt(objLog.ToString()));
            }
        }
        return activeData;
    }

    /// <summary>
    /// Drops the first character and parses the rest, so a string whose tail is "12" gives the
    /// parse of "12". Null, empty and one-character strings return 0 without calling TryParseInt.
    /// </summary>
    private static int GetIdBySubString(string idStr)
    {
        if(!string.IsNullOrEmpty(idStr) && idStr.Length >= 2)
        {
            return PVETools.TryParseInt(idStr.Substring(1));
        }
        return 0;
    }

    /// <summary>
    /// 获取网络异常返回数据
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public static NetWorkHttpError getHttpError(Dictionary<string, object> result)  
    {
        // Unlike ConvertResult, code and msg are read independently here, so either can be set
        // without the other.
        NetWorkHttpError netWorkHttpError = new NetWorkHttpError();
        if (result.ContainsKey("code"))
        {
            // ToString throws if code is present with a null value.
            netWorkHttpError.nCode = PVETools.TryParseInt(result["code"].ToString());
        }
        if (result.ContainsKey("msg"))
        {
            netWorkHttpError.strMsg = result["msg"].ToString();
        }
        return netWorkHttpError;
    }
    #endregion

    /// <summary>
    /// 转换处理请求返回数据
    /// </summary>
    /// <param name="requestType"></param>
    /// <param name="result"></param>
    public static void ConvertResult(FWHTTPRequestType requestType, Dictionary<string, object> result)    
    {
        // A null or empty response is dropped without any broadcast, so listeners waiting for this
        // request get no event.
        if (null == result || result.Keys.Count == 0)
        {
            return;
        }

        // TaskId is read first so that several broadcasts below can carry it.
        string taskid = GetString(result, "TaskId");
        NetWorkHttpError netWorkHttpError = new NetWorkHttpError(); 
        // The code and message are copied only when both are present. strTaskId is set in the same
        // step, so a response missing either key leaves all three at their defaults.
        if (result.ContainsKey("code") && result.ContainsKey("msg"))
        {
            netWorkHttpError.nCode = PVETools.TryParseInt(result["code"].ToString());
            netWorkHttpError.strMsg = result["msg"].ToString();
            netWorkHttpError.strTaskId = taskid;
        }

        // Errors from tx_rets are recorded beside the game server's code. A missing tx_rets gives
        // an empty dictionary that fails the ret check.
        Dictionary<string, object> txRets = GetDictionary(result, "tx_rets");   //qqApi返回数据部分的处理
        // {"ret":0, "msg":""}
        if (txRets != null && txRets.ContainsKey("ret"))
        {
            netWorkHttpError.txError.errCode = PVETools.TryParseInt(txRets["ret"].ToString());
            if (txRets.ContainsKey("msg"))
            {
                netWorkHttpError.txError.msg = txRets["msg"].ToString();
            }
        }

        // Each request type either broadcasts a typed result, saves a configuration, or does
        // nothing.
        switch (requestType)
        {
            case FWHTTPRequestType.SignUp:
				FWUIUserData signUpUserData = new FWUIUserData();
				signUpUserData.id = GetInt(result, "uid");
				// Sign-up passes only the uid, wrapped in a new user object.
				Messenger.Broadcast<NetWorkHttpError,FWUIUserData>(FWEventType.N2G_RespondUserID, netWorkHttpError, signUpUserData);
                break;
            case FWHTTPRequestType.Login:
                string token = GetString(result, "token");
                // Login broadcasts the token and the task id together with the error.
                Messenger.Broadcast<NetWorkHttpError,string,string>(FWEventType.N2G_RespondLoginToken, netWorkHttpError, token, taskid);
                break;
            case FWHTTPRequestType.GetMyInfo:
                Messenger.Broadcast<NetWorkHttpError,FWUIUserData>(FWEventType.N2G_RespondUserData, netWorkHttpError, Convert_GetMyInfo(result));
                break;
            case FWHTTPRequestType.GetRanking:
                string rankType;
                UIUserRankItem selfData;
                // The ranking table, the player's own entry and the table type are broadcast
                // together.
                List<UIUserRankItem> tableList = Convert_GetRanking(result, out rankType, out selfData);
				Messenger.Broadcast<NetWorkHttpError, List<UIUserRankItem>, UIUserRankItem, string,string>
                    (FWEventType.N2G_RespondRank, netWorkHttpError, tableList, selfData, rankType, taskid);
                break;
            case FWHTTPRequestType.UpdateFriends:
                break;
            case FWHTTPRequestType.GetFriends:
                Messenger.Broadcast<NetWorkHttpError,List<FWUIUserData>, string>
                    (FWEventType.N2G_RespondFriends, netWorkHttpError, Convert_GetFriends(result), taskid);
                break;
            case FWHTTPRequestType.GetMail:
                int nowTime;
                List<UIMail> listMail = Convert_GetMail(result, out nowTime);
                Messenger.Broadcast<NetWorkHttpError, List<UIMail>, int>(FWEventType.N2G_RespondMail, netWorkHttpError, listMail, nowTime);
                break;
            case FWHTTPRequestType.ReadMail:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondReadMail, netWorkHttpError);
                break;
            case FWHTTPRequestType.SendMail:
                // An absent mid gives -1. A present value is parsed with long.Parse, which throws
                // on non-numeric text.
                long mailId = result.ContainsKey("mid") ? long.Parse(result["mid"].ToString()) : -1;
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondSendMail, netWorkHttpError);
                break;
            case FWHTTPRequestType.GameStart:
                break;
            case FWHTTPRequestType.Purchase:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondPurchase, netWorkHttpError);
                break;
            case FWHTTPRequestType.GetTask:
                Messenger.Broadcast<NetWorkHttpError, List<MissionData>>(FWEventType.G2U_RespondDT, netWorkHttpError, Convert_GetTask(result));
                break;
            case FWHTTPRequestType.RefreshTask:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondRefreshDT, netWorkHttpError);
                break;
            case FWHTTPRequestType.CommitTask:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondCommitDT, netWorkHttpError);
                break;
            case FWHTTPRequestType.GetGrowthStatus:
                // GetGrowthStatus reads the stored building config, so GetAllBuildingConfig has to
                // be handled before it.
                Messenger.Broadcast<NetWorkHttpError, BuildGrowthData>(FWEventType.N2G_RespondBuild, netWorkHttpError, Convert_GetGrowthStatus(result));
                break;
            case FWHTTPRequestType.GetBuildingConfig:
                break;
            case FWHTTPRequestType.GetAllBuildingConfig:   //获取所有的静态表配置的building config
                BuildConfig buildInfo = Convert_GetAllBuildingConfig(result);
                // Configuration responses are stored through SaveConfiguration instead of being
                // broadcast.
                bool buildingTemp = ConfigurationManager.Instance.SaveConfiguration<BuildConfig>(buildInfo);
                break;
            case FWHTTPRequestType.UpdateBuilding: //升级
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondBuildUpgrade, netWorkHttpError);
                break;
            case FWHTTPRequestType.UnlockBuilding: //解锁
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondBuildUnlock, netWorkHttpError);
                break;
            case FWHTTPRequestType.SelectBuilding: //切换
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondBuildChange, netWorkHttpError);
                break;
            case FWHTTPRequestType.GetAllMaterialConfiguration:
                ItemConfig rmats = Convert_GetAllMaterialConfiguration(result);
                bool rmatsTemp = ConfigurationManager.Instance.SaveConfiguration<ItemConfig>(rmats);
                break;
            case FWHTTPRequestType.GetMarket:
                // int.Parse is used on the raw type, so a non-numeric type throws FormatException.
                // An absent one gives 0 cast to FWMarketType.
                FWMarketType marketType = (FWMarketType)(result.ContainsKey("type") ? int.Parse(result["type"].ToString()) : 0);
                List<MarketGoodsTitleData> marketGoodsTitleList;
                List<MarketGoods> marketGoods = Convert_GetMarket(result, out marketGoodsTitleList);
                Messenger.Broadcast<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>
                    (FWEventType.N2G_RespondShopList, netWorkHttpError, marketGoods, marketType, marketGoodsTitleList);
                break;
            case FWHTTPRequestType.GetActive:
                ActiveData activeData = Convert_GetActive(result);
                Messenger.Broadcast<NetWorkHttpError, ActiveData>(FWEventType.N2G_RespondGetActive, netWorkHttpError, activeData);
                break;
            case FWHTTPRequestType.ReceiveActiveReward:
                ActiveReceiveData actvReceive = Convert_ActiveReward(result);
                Messenger.Broadcast<NetWorkHttpError, ActiveReceiveData>(FWEventType.N2G_ReceiveActiveReward, netWorkHttpError, actvReceive);
                break;
            case FWHTTPRequestType.GetAvatarConfig:
                AvatarConfig avatarConfig = Convert_GetAvatarConfig(result);
                bool avatarTemp = ConfigurationManager.Instance.SaveConfiguration<AvatarConfig>(avatarConfig);
                break;
            case FWHTTPRequestType.GetLockAvatar:
                int selectedId;
                List<int> lockList = Convert_GetLockAvatar(result, out selectedId);
                Messenger.Broadcast<NetWorkHttpError, List<int>, int>(FWEventType.N2G_RespondLockAvatar, netWorkHttpError, lockList, selectedId);
                break;
            case FWHTTPRequestType.SelectAvatar:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondSelectAvatar, netWorkHttpError);
                break;
            case FWHTTPRequestType.GetBagInfo:
                List<PackageBagItem> tConsumablesList, tSpecialList, petfoodsList;
                List<PackageBagItem> tMaterialList = Convert_GetBagInfo(result, out tConsumablesList, out tSpecialList, out petfoodsList);

                // The four bag sections are gathered into one UIPackageBag for a single broadcast.
                UIPackageBag bag = new UIPackageBag();
                bag.ConsumablesBag = tConsumablesList;
                bag.SpecialBag = tSpecialList;
                bag.MaterialBag = tMaterialList;
				bag.PetFoodsBag = petfoodsList;

                Messenger.Broadcast<NetWorkHttpError, UIPackageBag>(FWEventType.N2G_RespondBag,netWorkHttpError, bag);//背包需要的数据
                break;
            case FWHTTPRequestType.SellBagItem:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondBagSell, netWorkHttpError);
                break;
            case FWHTTPRequestType.UseBagItem:
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondUseInBag, netWorkHttpError);
                break;
            case FWHTTPRequestType.GetHttpErrorConfig:
                FWHttpErrorConfig httpErrorConfig = Convert_GetHttpErrorConfig(result);
                bool httpErrorConfigTemp = ConfigurationManager.Instance.SaveConfiguration<FWHttpErrorConfig>(httpErrorConfig);
                break;
            case FWHTTPRequestType.GetInviteQQFriendRewardConfig:
                QQInviteRwardConfig qqInviteRewardConfig = Convert_GetInviteQQFriendRewardConfig(result);
                bool inviteQQFriendRewardTemp = ConfigurationManager.Instance.SaveConfiguration<QQInviteRwardConfig>(qqInviteRewardConfig);
                // The invite reward config is both saved and announced, so listeners hear about it
                // after it is stored.
                Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_RespondInviteQQFriendRewardConfig, netWorkHttpError);
                break;
            case FWHTTPRequestType.ReportInviteQQFriend:
                int invitedFriendAmount = GetInt(result, "count");
                Messenger.Broadcast<NetWorkHttpError, int>(FWEventType.N2G_ReportInviteQQFriend, netWorkHttpError, invitedFriendAmount);
                break;
            case FWHTTPRequestType.ReceiveInviteQQFriendReward:
                int currReceivedID = GetInt(result, "received");
                Messenger.Broadcast<NetWorkHttpError, int>(FWEventType.N2G_ReceiveInviteQQReward, netWorkHttpError, currReceivedID);
                break;
            case FWHTTPRequestType.GetBalance:
                QQAccountBalanceData accountData = Convert_GetBalanceData(result);
                Messenger.Broadcast<NetWorkHttpError, QQAccountBalanceData>(FWEventType.N2G_PAY_GET_Balance_Respond, netWorkHttpError, accountData);
                break;
            case FWHTTPRequestType.Expend_Game_Currency:
                QQBillInfo billInfo = Convert_ExpendData(result);
            	Messenger.Broadcast<NetWorkHttpError, QQBillInfo>(FWEventType.N2G_EXPEND_GAME_CURRENCY, netWorkHttpError, billInfo);
                break;
            case FWHTTPRequestType.Cancel_Expend_Game_Currency:
            	Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_Cancel_Expend_Game_Currency, netWorkHttpError);
                break;
            case FWHTTPRequestType.Present_Times:
            	Messenger.Broadcast<NetWorkHttpError>(FWEventType.N2G_Present_Times, netWorkHttpError);
                break;
            case FWHTTPRequestType.GetSendPowerAwardRule:
                SendPowerRewardConfig sendPowerRewardConfig = Convert_GetSendPowerAwardRule(result);
                bool sendPowerRewardTemp = ConfigurationManager.Instance.SaveConfiguration<SendPowerRewardConfig>(sendPowerRewardConfig);
                break;
            case FWHTTPRequestType.GetPointFirstAwardRule:
                // The first-award rule is saved as a PVE drop config and not broadcast.
                ConfigurationManager.Instance.SaveConfiguration<PVEDropConfig>(Convert_GetPointFirstAwardRule(result));
                break;
            case FWHTTPRequestType.GetRandomNickName:
                Messenger.Broadcast<NetWorkHttpError,string>(FWEventType.N2G_RespondRandomNickName,netWorkHttpError,Convert_GetRandomNickName(result));
                break;
            case FWHTTPRequestType.ChangeNickName:
                Messenger.Broadcast<NetWorkHttpError,string>(FWEventType.N2G_RespondChangeNickName,netWorkHttpError,Convert_ChangeNickName(result));
                break;
            case FWHTTPRequestType.UpdateUserShadow:
                break;
            case FWHTTPRequestType.GetTeamModeConfig:
                ConfigurationManager.Instance.SaveConfiguration<TeamModeConfig>(Convert_GetTeamModeConfig(result));
                break;
	        case FWHTTPRequestType.GetRuneConfig:
		        ConfigurationManager.Instance.SaveConfiguration<RuneConfig>(Convert_GetRuneConfig(result));
		        break;
			case FWHTTPRequestType.GetLaddersPersonsNum:
				// The ladder counts are broadcast as the raw dictionary, without conversion.
				Messenger.Broadcast<NetWorkHttpError,Dictionary<string, object>>(FWEventType.N2G_RespondGetLaddersPersonsNum,netWorkHttpError, GetDictionary(result, "list"));
				break;

            case FWHTTPRequestType.GetAchievementScore:
                Messenger.Broadcast<NetWorkHttpError, int>(FWEventType.N2G_RespondGetAchievementScore, netWorkHttpError, GetInt(result, "score"));
                break;
            case FWHTTPRequestType.GetAchievementAward:
                // Only the task id is sent with the award result; result itself is not read.
                Messenger.Broadcast<NetWorkHttpError, string>(FWEventType.N2G_RespondGetAchievementAward, netWorkHttpError, taskid);
                break;
            case FWHTTPRequestType.RequestAchievementAwardReceiveRecord:
                AchievementAwardReceiveRecordData achievementAwardReceiveRecord = Convert_RequestAchievementAwardGetRecord(result);
                Messenger.Broadcast<NetWorkHttpError, AchievementAwardReceiveRecordData>(FWEventType.N2G_RespondGetAchievementAwardReceiveRecord, netWorkHttpError, achievementAwardReceiveRecord);
                break;
            case FWHTTPRequestType.RequestAchievementInfo:
                AchievementInfoData achievementInfo = Convert_RequestAchievementInfo(result);
                Messenger.Broadcast<NetWorkHttpError, AchievementInfoData>(FWEventType.N2G_RespondGetAchievementInfo, netWorkHttpError, achievementInfo);
                break;
            case FWHTTPRequestType.RequestAchievementConfig:
                AchievementConfig achievementConfig = Convert_RequestAchievementConfig(result);
                bool achievementConfigTemp = ConfigurationManager.Instance.SaveConfiguration<AchievementConfig>(achievementConfig);
                break;
            case FWHTTPRequestType.GetPveAchievement:
                // Writes directly into PVEAchievementInfo and sends no event.
                Convert_GetPveAchievement(result);
                break;
            case FWHTTPRequestType.GetPetConfig:
                // The pet configuration must be stored before pet state and feed responses can
                // compute exploration times.
                bool petConfigTemp = ConfigurationManager.Instance.SaveConfiguration<FWPetConfig>(Convert_GetPetConfig(result));
                break;
            case FWHTTPRequestType.FeedThePet:
                Convert_FeedPet(result);
                break;
            default:
                break;
        }
    }
}
