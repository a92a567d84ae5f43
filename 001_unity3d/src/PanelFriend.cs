using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friend page: one FriendListCell row per friend of the last get_friends answer, highest
/// score first, its send-power button on for a friend who can receive stamina from the player now
/// (no time left before the next gift). A tap on it sends that friend a friend mail carrying the
/// awards of the send-power rule (SendPowerRewardConfig); the answer marks the row sent. A row's
/// challenge opens the PVP panel on its 2v2 page, where a friend is invited to the team. Its close
/// button broadcasts U2U_RemoveFriendPanel, which the home screen closes on.
/// </summary>
public class PanelFriend : MonoBehaviour
{
    public GameObject buttonClose;
    public UIGrid grid;

    private Dictionary<int, FriendListCell> cells_ = new Dictionary<int, FriendListCell>();
    private int sendingTo_;

    void Start()
    {
        UIEventListener.Get(buttonClose).onClick = onButtonCloseClicked;
        Messenger.AddListener<int>(FWEventType.U2U_SendPower, onSendPower);
        Messenger.AddListener(FWEventType.G2U_RespondSendMail, onRespondSendMail);
        Messenger.AddListener<int>(FWEventType.U2U_ChallengeFriend, onChallengeFriend);

        List<FWUIUserData> friends = new List<FWUIUserData>(FWUserManager.GetInstance().ListFriends);
        friends.Sort((a, b) => b.score.CompareTo(a.score));
        for (int i = 0; i < friends.Count; i++)
        {
            GameObject cell = NGUITools.AddChild(grid.gameObject, Resources.Load("UI/Friend/FriendListCell") as GameObject);
            FriendListCell friendCell = cell.GetComponent<FriendListCell>();
            friendCell.initCell(friends[i], i + 1);
            if (friends[i].sendHeartRemainTime <= 0)
            {
                friendCell.canSendPower();
            }
            cells_[friends[i].id] = friendCell;
        }
        grid.Reposition();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<int>(FWEventType.U2U_SendPower, onSendPower);
        Messenger.RemoveListener(FWEventType.G2U_RespondSendMail, onRespondSendMail);
        Messenger.RemoveListener<int>(FWEventType.U2U_ChallengeFriend, onChallengeFriend);
    }

    void onSendPower(int userId)
    {
        UIMail mail = new UIMail();
        mail.type = UIMailType.Friend;
        mail.from = FWUserManager.GetInstance().GetUserData().id;
        mail.to = userId;
        mail.listReword = new List<UIMail.MailReceiveData>();
        foreach (List<SendPowerRewardItem> rule in ConfigurationManager.Instance.SendPowerRewardConfig.SendPowerRewardDic.Values)
        {
            foreach (SendPowerRewardItem item in rule)
            {
                UIMail.MailReceiveData award = new UIMail.MailReceiveData();
                award.rewards = item.rewardID;
                award.count = item.rewardCount;
                mail.listReword.Add(award);
            }
        }
        sendingTo_ = userId;
        Messenger.Broadcast<UIMail>(FWEventType.U2G_SendMail, mail);
    }

    void onRespondSendMail()
    {
        if (cells_.ContainsKey(sendingTo_))
        {
            cells_[sendingTo_].sendPowerSuccess();
        }
        sendingTo_ = 0;
    }

    void onChallengeFriend(int userId)
    {
        Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_LocalShowPVPPanel, PvPPanelState.STATE_2V2_SHOP);
    }

    void onButtonCloseClicked(GameObject obj)
    {
        Messenger.Broadcast(FWEventType.U2U_RemoveFriendPanel);
    }
}
