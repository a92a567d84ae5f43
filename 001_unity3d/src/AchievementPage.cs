using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement page (summary / PVE / PVP tabs) on the data of get_achievement_view: one
/// AchievementCellItem (AchievementCellItem_PVP on the PVP tab, with the player's count of the
/// achievement's type against its threshold) per configured achievement of the shown tab, named by
/// its key, in the state its statusDict number names (AchievementCellItem.State). A tab button
/// shows its list in place of the last one. A claim button asks for that award of the shown tab's
/// award type with the key as task id, and a granted answer shows the cell as got. Its close
/// button goes to delegateObj, which removes the page.
/// </summary>
public class AchievementPage : MonoBehaviour
{
    public enum State
    {
        STATE_SUMMARY,
        STATE_PVE,
        STATE_PVP,
    }

    public interface IAchievementPage
    {
        void onButtonCloseClicked(GameObject obj);
    }

    public IAchievementPage delegateObj;
    public GameObject buttonClose;
    public GameObject buttonTabSummary;
    public GameObject buttonTabPve;
    public GameObject buttonTabPvp;
    public UIGrid grid;

    private AchievementInfoData data_;
    private State state_ = State.STATE_SUMMARY;
    private List<AchievementConfig.AchievementItem> items_ = new List<AchievementConfig.AchievementItem>();

    void Awake()
    {
        UIEventListener.Get(buttonClose).onClick = onButtonCloseClicked;
        UIEventListener.Get(buttonTabSummary).onClick = onButtonTabClicked;
        UIEventListener.Get(buttonTabPve).onClick = onButtonTabClicked;
        UIEventListener.Get(buttonTabPvp).onClick = onButtonTabClicked;
        Messenger.AddListener<string>(FWEventType.U2U_ClickGetButtonInAchievment, onClickGetButton);
        Messenger.AddListener<NetWorkHttpError, string>(FWEventType.G2U_RespondGetAchievementAward, onRespondGetAchievementAward);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<string>(FWEventType.U2U_ClickGetButtonInAchievment, onClickGetButton);
        Messenger.RemoveListener<NetWorkHttpError, string>(FWEventType.G2U_RespondGetAchievementAward, onRespondGetAchievementAward);
    }

    public void initData(AchievementInfoData data, State state)
    {
        data_ = data;
        showList(state);
    }

    void showList(State state)
    {
        state_ = state;
        while (grid.transform.childCount > 0)
        {
            NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
        }

        AchievementConfig config = ConfigurationManager.Instance.AchievementConfig;
        items_ = state_ == State.STATE_PVP ? config.pvpList : state_ == State.STATE_PVE ? config.pveList : config.summaryList;
        foreach (AchievementConfig.AchievementItem item in items_)
        {
            GameObject cell = NGUITools.AddChild(grid.gameObject, Resources.Load(state_ == State.STATE_PVP ? "UI/Achievement/AchievementCellItem_PVP" : "UI/Achievement/AchievementCellItem") as GameObject);
            cell.name = item.key;
            int status;
            statusDict().TryGetValue(item.key, out status);
            updateCell(cell, item, (AchievementCellItem.State)status);
        }
        grid.Reposition();
    }

    Dictionary<string, int> statusDict()
    {
        return state_ == State.STATE_PVP ? data_.pvpData.statusDict : state_ == State.STATE_PVE ? data_.pveData.statusDict : data_.summaryData.statusDict;
    }

    void updateCell(GameObject cell, AchievementConfig.AchievementItem item, AchievementCellItem.State status)
    {
        if (state_ == State.STATE_PVP)
        {
            cell.GetComponent<AchievementCellItem_PVP>().key = item.key;
            cell.GetComponent<AchievementCellItem_PVP>().updateItem(item, status, pvpValue(item.type));
        }
        else
        {
            cell.GetComponent<AchievementCellItem>().key = item.key;
            cell.GetComponent<AchievementCellItem>().updateItem(item, status);
        }
    }

    // The player's PVP count that an achievement of this type counts (its pvp_achievement name).
    int pvpValue(string type)
    {
        AchievementInfoData.PVPData pvp = data_.pvpData;
        AchievementInfoData.PVPData.ValueData[] values = { pvp.total, pvp.meleeTotal, pvp.normalTotal, pvp.won, pvp.meleeWon, pvp.normalWon, pvp.singledTotal, pvp.seizeTotal,
            pvp.scoreTotal, pvp.singledWon, pvp.scoreWon, pvp.seizeWon, pvp.teamTotal, pvp.teamWon, pvp.score };
        foreach (AchievementInfoData.PVPData.ValueData value in values)
        {
            if (value.description == type)
            {
                return value.value;
            }
        }
        return 0;
    }

    void onButtonTabClicked(GameObject obj)
    {
        showList(obj == buttonTabPvp ? State.STATE_PVP : obj == buttonTabPve ? State.STATE_PVE : State.STATE_SUMMARY);
    }

    void onClickGetButton(string key)
    {
        GameController.AchievementAwardType type = state_ == State.STATE_PVP ? GameController.AchievementAwardType.AchievementAward_PVP
            : state_ == State.STATE_PVE ? GameController.AchievementAwardType.AchievementAward_PVE : GameController.AchievementAwardType.AchievementAward_Summary;
        Messenger.Broadcast<int, GameController.AchievementAwardType, string, string>(FWEventType.U2G_GetAchievementAward, FWUserManager.GetInstance().GetUserData().id, type, key, key);
    }

    void onRespondGetAchievementAward(NetWorkHttpError error, string taskId)
    {
        AchievementConfig.AchievementItem item = items_.Find(i => i.key == taskId);
        if (error.nCode == 0 && item != null)
        {
            statusDict()[taskId] = (int)AchievementCellItem.State.ACHIEVEMENT_HAS_GOT;
            updateCell(grid.transform.FindChild(taskId).gameObject, item, AchievementCellItem.State.ACHIEVEMENT_HAS_GOT);
        }
    }

    void onButtonCloseClicked(GameObject obj)
    {
        if (delegateObj != null)
        {
            delegateObj.onButtonCloseClicked(obj);
        }
    }
}
