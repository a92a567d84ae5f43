using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lottery's data (get_present_prize_list: prizes, wish costs, score) and the countdown to the
/// next free elementary wish, told each second through OnWishKind_1_TimeUpdate (0 = free now).
/// </summary>
public class FWLotteryLogic : MonoBehaviour
{
    public delegate void WishTimeUpdate(long time);

    private static FWLotteryLogic instance;

    public event WishTimeUpdate OnWishKind_1_TimeUpdate;

    public FWLotteryRespondRewardsAndCostsData RewardsAndCosts { get; private set; }

    private float freeWishAt_;
    private float nextTick_;

    public static FWLotteryLogic Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("LotteryLogic").AddComponent<FWLotteryLogic>();
            }
            return instance;
        }
    }

    public void RequestRewardsAndCost()
    {
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GetLotteryRewardsData, result =>
        {
            if (FWHttpTool.getHttpError(result).nCode != 0)
            {
                return;
            }
            RewardsAndCosts = FWHttpTool.Convert_GetLotteryRewardsLists(result);
            freeWishAt_ = Time.realtimeSinceStartup + RewardsAndCosts.freeCoinWaittingTime;
            nextTick_ = 0f;
        }, FWHTTPRequestMethod.Post, new Dictionary<string, object> { { "uid", FWUserManager.GetInstance().SelfData.id } });
    }

    void Update()
    {
        if (RewardsAndCosts == null || Time.realtimeSinceStartup < nextTick_)
        {
            return;
        }
        nextTick_ = Time.realtimeSinceStartup + 1f;
        if (OnWishKind_1_TimeUpdate != null)
        {
            OnWishKind_1_TimeUpdate((long)System.Math.Ceiling(Mathf.Max(0f, freeWishAt_ - Time.realtimeSinceStartup)));
        }
    }
}
