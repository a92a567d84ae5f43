/*
 * Turns IPetObserve notifications into assignable delegates, so pages can react to pet data,
 * feeding, exploring, fight selection, efficiency unlock or change, and explore-result responses.
 * Each method passes its arguments to the matching delegate and does nothing when that delegate is
 * unset. UpdateTime is the only one without an error argument; it carries the per-pet state
 * dictionary on each time update. The fields are public, so subscribers can add handlers with +=
 * or replace every handler with =.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPetObverser : IPetObserve
{
	public Action<NetWorkHttpError,Dictionary<int,FWPetCurrentState>> PetDataRespondCallBack;
	public Action<NetWorkHttpError,FWFeedPetRespondData> FeedPetRespondDataCallback;
	public Action<NetWorkHttpError,FWPetExploreRespondData> PetExploreRespondDataCallback;
    public Action<NetWorkHttpError, FWSelectPetGotoFightRespondData> PetSelectFightDataCallBack;
    public Action<NetWorkHttpError, FWUnlockPetEfficiencyRespondData> UnLockPetEfficiencyCallabck;
    public Action<NetWorkHttpError, FWChangePetEfficiencyRespondData> ChangePetEfficiencyCallback;

	/// <summary>
	/// A multicast delegate: every handler added with += is invoked in order, and each receives the
	/// same dictionary instance.
	/// </summary>
	public Action<Dictionary<int,FWPetCurrentState>> UpdateTimeCallBack;

    public Action<NetWorkHttpError, FWPetExploreResultRespondData> PetExploreResultCallBack;

	public void UpdateViewWithData(NetWorkHttpError error,Dictionary<int,FWPetCurrentState> petCurrentStateDic)
	{
		if (PetDataRespondCallBack != null)
		{
			PetDataRespondCallBack(error,petCurrentStateDic);
		}
	}

	public void UpdateTime(Dictionary<int,FWPetCurrentState> petCurrentStateDic)
	{
		if (UpdateTimeCallBack != null)
		{
			// An exception thrown by one handler stops the handlers after it in the multicast
			// list.
			UpdateTimeCallBack(petCurrentStateDic);
		}
	}

	public void RespondFeedPet(NetWorkHttpError error, FWFeedPetRespondData data)
	{
		if (FeedPetRespondDataCallback != null)
		{
			FeedPetRespondDataCallback(error,data);
		}
	}

	public void RespondPetExplore(NetWorkHttpError error, FWPetExploreRespondData data)
	{
		if (PetExploreRespondDataCallback != null)
		{
			PetExploreRespondDataCallback(error,data);
		}
	}

    public void RespondPetSelectFight(NetWorkHttpError error,FWSelectPetGotoFightRespondData data){
        if(PetSelectFightDataCallBack != null){
            PetSelectFightDataCallBack(error,data);
        }
    }

    public void RespondUnlockPetEfficiency(NetWorkHttpError error, FWUnlockPetEfficiencyRespondData data)
    {
        if (UnLockPetEfficiencyCallabck != null)
        {
            UnLockPetEfficiencyCallabck(error, data);
        }
    }

    public void RespondChangePetEfficiency(NetWorkHttpError error, FWChangePetEfficiencyRespondData data)
    {
        if (ChangePetEfficiencyCallback != null)
        {
            ChangePetEfficiencyCallback(error, data);
        }
    }

    public void RespondGetPetExploreResult(NetWorkHttpError error, FWPetExploreResultRespondData data)
    {
        if (PetExploreResultCallBack != null)
        {
            PetExploreResultCallBack(error, data);
        }
    }
};
