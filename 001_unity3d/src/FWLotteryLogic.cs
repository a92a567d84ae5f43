/*
 * A lazily created singleton MonoBehaviour that keeps the last lottery data it received and turns
 * the server's free-wish wait into a deadline on the real-time clock, which Update counts down.
 * When the server grants a wish or a refresh, the class requests a reload of that data before it
 * calls the caller's callback. Inside that callback, RewardsAndCosts may therefore still hold the
 * data from before the request.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lottery's data (get_present_prize_list: prizes, wish costs, score), told through
/// OnRewardsAndCostsUpdate each time it arrives, and the countdown to the next free elementary
/// wish, told each second through OnWishKind_1_TimeUpdate (0 = free now). A wish (oab_lottery) or a
/// refresh (oab_refresh_by_user) that the server grants reads the data again.
/// </summary>
public class FWLotteryLogic : MonoBehaviour
{
    public delegate void WishTimeUpdate(long time);

    /// <summary>
    /// Indexed by the LotteryWishKind value cast to int, so the enum's order must match this array:
    /// the first kind is sent as elementary, the second as intermediate, the third as deluxe.
    /// </summary>
    private static readonly string[] WishKindNames = { "elementary", "intermediate", "deluxe" };

    private static FWLotteryLogic instance;

    public event WishTimeUpdate OnWishKind_1_TimeUpdate;

    public event System.Action OnRewardsAndCostsUpdate;

    public FWLotteryRespondRewardsAndCostsData RewardsAndCosts { get; private set; }

    /// <summary>
    /// A deadline on Time.realtimeSinceStartup, which keeps counting while Time.timeScale is zero.
    /// </summary>
    private float freeWishAt_;
    /// <summary>
    /// The real time of the next countdown report; 0 makes the next Update report at once.
    /// </summary>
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
            // On a server error the old data and deadline stay in place, and no update event
            // fires.
            if (FWHttpTool.getHttpError(result).nCode != 0)
            {
                return;
            }
            RewardsAndCosts = FWHttpTool.Convert_GetLotteryRewardsLists(result);
            // Example: a freeCoinWaittingTime of 30 received at real time 100 gives a deadline of
            // 130, so the reported countdown falls by one each second from 30.
            freeWishAt_ = Time.realtimeSinceStartup + RewardsAndCosts.freeCoinWaittingTime;
            // Resetting the tick makes the new countdown show on the very next frame instead of up
            // to a second later.
            nextTick_ = 0f;
            if (OnRewardsAndCostsUpdate != null)
            {
                OnRewardsAndCostsUpdate();
            }
        }, FWHTTPRequestMethod.Post, new Dictionary<string, object> { { "uid", FWUserManager.GetInstance().SelfData.id } });
    }

    public void RequestMakeWish(LotteryWishKind kind, System.Action<NetWorkHttpError, FWLotteryMakeWishRespondData> callback)
    {
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.LotteryMakeWishes, result =>
        {
            NetWorkHttpError error = FWHttpTool.getHttpError(result);
            if (error.nCode == 0)
            {
                RequestRewardsAndCost();
            }
            callback(error, FWHttpTool.Convert_MakeWishRespondData(result));
        }, FWHTTPRequestMethod.Post, new Dictionary<string, object> { { "uid", FWUserManager.GetInstance().SelfData.id }, { "type", WishKindNames[(int)kind] } });
    }

    public void RequestRefreshRewards(System.Action<NetWorkHttpError, FWLotteryRefreshRewardsRespondData> callback)
    {
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.LotteryRefreshRewards, result =>
        {
            NetWorkHttpError error = FWHttpTool.getHttpError(result);
            if (error.nCode == 0)
            {
                RequestRewardsAndCost();
            }
            callback(error, FWHttpTool.Convert_RefreshRewardsRespond(result));
        }, FWHTTPRequestMethod.Post, new Dictionary<string, object> { { "uid", FWUserManager.GetInstance().SelfData.id } });
    }

    void Update()
    {
        // No report is made before the first data has arrived; after that, reports come at most
        // once a second.
        if (RewardsAndCosts == null || Time.realtimeSinceStartup < nextTick_)
        {
            return;
        }
        nextTick_ = Time.realtimeSinceStartup + 1f;
        if (OnWishKind_1_TimeUpdate != null)
        {
            // Rounds the time left up and clamps it at zero: 12.3 seconds left reports 13, and a
            // deadline that has passed reports 0.
            OnWishKind_1_TimeUpdate((long)System.Math.Ceiling(Mathf.Max(0f, freeWishAt_ - Time.realtimeSinceStartup)));
        }
    }
}
