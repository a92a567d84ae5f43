/*
 * Reacts to join-game messages via Messenger, subscribing only while the component is enabled. An
 * invite from a known friend opens a confirmation layer whose buttons send a join or refuse
 * request and show a waiting layer. A refusal, a join, a failed reply or a cancelled game closes
 * the layer and removes the waiting layer, and a join also forwards the inviter's id and name.
 */
using System.Collections.Generic;
using UnityEngine;
using Login;

public class InviteRequestHandler : MonoBehaviour
{
    /// <summary>
    /// Last notification received; onConfirm, onCancel and the join branch read its session and
    /// creator ids, so they rely on an earlier notification having arrived.
    /// </summary>
    private UINotifyJoinGame info_;
    private string teamMateName_;
    /// <summary>
    /// At most one confirmation layer is kept: any old one is destroyed before a new one is made,
    /// and the field is set to null whenever it is closed.
    /// </summary>
    private GameObject confirmLayer_;

    public InviteRequestHandler()
        : base()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        Messenger.AddListener<UINotifyJoinGame>(FWEventType.G2U_NotifyJoinGame, handleNotifyJoinGame);
        Messenger.AddListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        Messenger.AddListener<ReplyMessage>(FWEventType.G2U_RespondJoinGame, onRespondJoinGame);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<UINotifyJoinGame>(FWEventType.G2U_NotifyJoinGame, handleNotifyJoinGame);
        Messenger.RemoveListener<UICancelCreateGame>(FWEventType.G2U_CancelCreatGame, onGameCanceled);
        Messenger.RemoveListener<ReplyMessage>(FWEventType.G2U_RespondJoinGame, onRespondJoinGame);
    }

    private void onRespondJoinGame (ReplyMessage msg)
    {
        // Only a non-zero errorNo is handled; a zero reply changes nothing here.
        if (msg.errorNo != 0)
        {
            if (confirmLayer_ != null)
            {
                NGUITools.Destroy(confirmLayer_);
                confirmLayer_ = null;
            }
            
            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
        }
    }

    private void handleNotifyJoinGame(UINotifyJoinGame info)
    {
        info_ = info;
        if (info.type == NotifyJoinGameType.Invite)
        {
            List<FWUIUserData> friendList = FWUserManager.GetInstance().ListFriends;
            FWUIUserData friendData = FWUserManager.GetInstance().GetFriendDataById(info.createUserId);

            // Invites from users not found by GetFriendDataById are dropped, so no layer is shown
            // for them.
            if (friendData != null)
            {
                teamMateName_ = friendData.name;
                List<UIPropsItem> listProps = info.listBuffs;
                if (confirmLayer_ != null)
                {
                    NGUITools.Destroy(confirmLayer_);
                    confirmLayer_ = null;
                }
                confirmLayer_ = InviteConfirmLayer.show(gameObject, teamMateName_, listProps, onConfirm, onCancel, 89);
            }
        }
        else if (info.type == NotifyJoinGameType.Refuse)
        {
            if (confirmLayer_ != null)
            {
                NGUITools.Destroy(confirmLayer_);
                confirmLayer_ = null;
            }

            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
        }
        else if (info.type == NotifyJoinGameType.Join)
        {
            if (confirmLayer_ != null)
            {
                NGUITools.Destroy(confirmLayer_);
                confirmLayer_ = null;
            }

            Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
            // teamMateName_ comes from the last invite that was shown, so it may be null if no
            // invite from a friend came first.
            Messenger.Broadcast<int, string>(FWEventType.U2U_JoinGame, info_.createUserId, teamMateName_);
        }
    }

    private void onGameCanceled(UICancelCreateGame data)
    {
        Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
        NGUITools.Destroy(confirmLayer_);
        confirmLayer_ = null;
    }

    private void onConfirm(GameObject obj)
    {
        Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
        Messenger.Broadcast<long, JoinGameType, int>(FWEventType.U2G_JoinGame, info_.gameSessionId, JoinGameType.Join, info_.createUserId);
    }

    private void onCancel(GameObject obj)
    {
        Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
        Messenger.Broadcast<long, JoinGameType, int>(FWEventType.U2G_JoinGame, info_.gameSessionId, JoinGameType.Refuse, info_.createUserId);
    }
}
