using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement page (summary / PVE tabs) on the data of get_achievement_view: one
/// AchievementCellItem per configured achievement of the shown tab, named by its key, in the state
/// its statusDict number names (AchievementCellItem.State). A claim button asks for that award with
/// the key as task id, and a granted answer shows the cell as got. Its close button goes to
/// delegateObj, which removes the page.
/// </summary>
public class AchievementPage : MonoBehaviour
{
    public enum State
    {
        STATE_SUMMARY,
        STATE_PVE,
    }

    public interface IAchievementPage
    {
        void onButtonCloseClicked(GameObject obj);
    }

    public IAchievementPage delegateObj;
    public GameObject buttonClose;
    public UIGrid grid;

    private AchievementInfoData data_;
    private State state_ = State.STATE_SUMMARY;
    private List<AchievementConfig.AchievementItem> items_ = new List<AchievementConfig.AchievementItem>();

    void Awake()
    {
        UIEventListener.Get(buttonClose).onClick = onButtonCloseClicked;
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
        state_ = state;

        AchievementConfig config = ConfigurationManager.Instance.AchievementConfig;
        items_ = state_ == State.STATE_PVE ? config.pveList : config.summaryList;
        Dictionary<string, int> statusDict = state_ == State.STATE_PVE ? data_.pveData.statusDict : data_.summaryData.statusDict;
        foreach (AchievementConfig.AchievementItem item in items_)
        {
            GameObject cell = NGUITools.AddChild(grid.gameObject, Resources.Load("UI/Achievement/AchievementCellItem") as GameObject);
            cell.name = item.key;
            cell.GetComponent<AchievementCellItem>().key = item.key;
            int status;
            statusDict.TryGetValue(item.key, out status);
            cell.GetComponent<AchievementCellItem>().updateItem(item, (AchievementCellItem.State)status);
        }
        grid.Reposition();
    }

    void onClickGetButton(string key)
    {
        GameController.AchievementAwardType type = state_ == State.STATE_PVE ? GameController.AchievementAwardType.AchievementAward_PVE : GameController.AchievementAwardType.AchievementAward_Summary;
        Messenger.Broadcast<int, GameController.AchievementAwardType, string, string>(FWEventType.U2G_GetAchievementAward, FWUserManager.GetInstance().GetUserData().id, type, key, key);
    }

    void onRespondGetAchievementAward(NetWorkHttpError error, string taskId)
    {
        AchievementConfig.AchievementItem item = items_.Find(i => i.key == taskId);
        if (error.nCode == 0 && item != null)
        {
            grid.transform.FindChild(taskId).GetComponent<AchievementCellItem>().updateItem(item, AchievementCellItem.State.ACHIEVEMENT_HAS_GOT);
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
