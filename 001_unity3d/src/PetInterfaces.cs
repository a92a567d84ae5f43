/*
 * Declares how pet logic talks to pet views and their sub-views. IPetObserve receives FWPetLogic's
 * pet states, timer ticks and request answers, each answer paired with a NetWorkHttpError.
 * IPetRender drives a pet skeleton, and the two small interfaces hand a talent cell's click and a
 * view's closing back to its owner.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Observer of FWPetLogic's pet data and answers.
/// </summary>
public interface IPetObserve
{
    /// <summary>
    /// PetPage handles the matching answer by showing the error when error.nCode is not zero;
    /// otherwise it takes the dictionary's values as its pet list.
    /// </summary>
    void UpdateViewWithData(NetWorkHttpError error, Dictionary<int, FWPetCurrentState> petCurrentStateDic);
    void UpdateTime(Dictionary<int, FWPetCurrentState> petCurrentStateDic);
    void RespondFeedPet(NetWorkHttpError error, FWFeedPetRespondData data);
    void RespondPetExplore(NetWorkHttpError error, FWPetExploreRespondData data);
    void RespondPetSelectFight(NetWorkHttpError error, FWSelectPetGotoFightRespondData data);
    void RespondUnlockPetEfficiency(NetWorkHttpError error, FWUnlockPetEfficiencyRespondData data);
    void RespondChangePetEfficiency(NetWorkHttpError error, FWChangePetEfficiencyRespondData data);
    void RespondGetPetExploreResult(NetWorkHttpError error, FWPetExploreResultRespondData data);
}

/// <summary>
/// Renders a pet's skeleton.
/// </summary>
public interface IPetRender
{
    void Show(FWPetCurrentState pet, TextAnchor pos, System.Action playCallBack);
    void LoadDataAsset(SkeletonDataAsset data);
    void SetDefaultAnimation(string animationName);
    void PlaySpecialAnimation(string animationName, System.Action completeCallBack);
    void SetFollowObj(string boneName, GameObject attachObj);
    void DestroySelf();
}

public interface IGeniusCellButtonClick
{
    void geniusCellButtonClick(FWPetPassiveSkillLevel level, int index, GeniusCell.State state);
}

public interface IViewClose
{
    void onViewClose();
}
