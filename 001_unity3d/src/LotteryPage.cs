using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lottery page: a row per wish kind (Elementary, Intermediate, Deluxe) with its prize and its
/// cost from FWLotteryLogic, redrawn whenever they arrive. A row's wish button makes that wish: the
/// loot is shown, the bag and the balance are read again; the refresh button pays for new prizes;
/// a refused wish or refresh shows the error tip. It follows the free-wish countdown on its label
/// while open. The close button broadcasts U2U_RemoveLotteryPage; the home screen calls
/// UnRegisterCallbacks before it destroys the page.
/// </summary>
public class LotteryPage : MonoBehaviour
{
    private static readonly string[] KindRows = { "Elementary", "Intermediate", "Deluxe" };

    public UILabel labelFreeWishTime;
    public UILabel labelRefreshCost;
    public UILabel labelResult;
    public GameObject buttonRefresh;
    public GameObject buttonClose;

    void Start()
    {
        FWLotteryLogic.Instance.OnWishKind_1_TimeUpdate += onWishKind1TimeUpdate;
        FWLotteryLogic.Instance.OnRewardsAndCostsUpdate += showRewardsAndCosts;
        foreach (string row in KindRows)
        {
            UIEventListener.Get(transform.FindChild(row + "/ButtonWish").gameObject).onClick = onButtonWishClicked;
        }
        UIEventListener.Get(buttonRefresh).onClick = onButtonRefreshClicked;
        UIEventListener.Get(buttonClose).onClick = onButtonCloseClicked;
        showRewardsAndCosts();
    }

    public void UnRegisterCallbacks()
    {
        FWLotteryLogic.Instance.OnWishKind_1_TimeUpdate -= onWishKind1TimeUpdate;
        FWLotteryLogic.Instance.OnRewardsAndCostsUpdate -= showRewardsAndCosts;
    }

    void onWishKind1TimeUpdate(long time)
    {
        labelFreeWishTime.text = time > 0 ? time.ToString() : string.Empty;
    }

    void showRewardsAndCosts()
    {
        FWLotteryRespondRewardsAndCostsData data = FWLotteryLogic.Instance.RewardsAndCosts;
        if (data == null)
        {
            return;
        }
        foreach (FWLotteryRewardItem reward in data.Rewards.candidateItems)
        {
            showItem(transform.FindChild(KindRows[(int)reward.lotteryLevel]), "Prize", reward);
        }
        foreach (FWLotteryWishItemCostData cost in data.WishesCosts.Costs)
        {
            showItem(transform.FindChild(KindRows[(int)cost.WishKind]), "Cost", cost);
        }
        labelRefreshCost.text = data.nextDiamondCost.ToString();
    }

    void showItem(Transform row, string part, FWLotteryItem item)
    {
        row.FindChild("Sprite" + part).GetComponent<UISprite>().spriteName = UITools.getGoodsIconSpriteName(item.itemId);
        row.FindChild("Label" + part).GetComponent<UILabel>().text = item.itemCount.ToString();
    }

    void onButtonWishClicked(GameObject obj)
    {
        LotteryWishKind kind = (LotteryWishKind)System.Array.IndexOf(KindRows, obj.transform.parent.name);
        FWLotteryLogic.Instance.RequestMakeWish(kind, onWishAnswered);
    }

    void onWishAnswered(NetWorkHttpError error, FWLotteryMakeWishRespondData data)
    {
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject, false);
            return;
        }
        List<string> loots = new List<string>();
        foreach (FWLotteryRewardItem item in data.Loots.candidateItems)
        {
            loots.Add(ConfigurationManager.Instance.ItemConfig.DicItemConfig[item.itemId].strItemName + " x" + item.itemCount);
        }
        labelResult.text = string.Join(", ", loots);
        Messenger.Broadcast(FWEventType.U2G_RequestBag);
        Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
    }

    void onButtonRefreshClicked(GameObject obj)
    {
        FWLotteryLogic.Instance.RequestRefreshRewards(onRefreshAnswered);
    }

    void onRefreshAnswered(NetWorkHttpError error, FWLotteryRefreshRewardsRespondData data)
    {
        if (error.nCode != 0)
        {
            TipsLayer.showError(error.nCode, gameObject, false);
            return;
        }
        Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
    }

    void onButtonCloseClicked(GameObject obj)
    {
        Messenger.Broadcast(FWEventType.U2U_RemoveLotteryPage);
    }
}
