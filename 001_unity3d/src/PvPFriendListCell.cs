/*
 * Shows one friend in the PvP invite list and tracks that friend's invite state. updateCell fills
 * the name, score, ladder insignia and avatar, and must run before the invite button is clicked,
 * since the click reads the stored user's id. updateCellStatus maps the match state to a
 * CellStatus. switchStatus then changes the button art and marker sprites based on both the old
 * and new status, recording the new one last.
 */
using UnityEngine;

public class PvPFriendListCell : MonoBehaviour {

    public GameObject labelName_;
    public GameObject buttonInvite_;
    public GameObject spriteInsignia_;
    public GameObject labelScore_;
    public GameObject spriteInvite_;
    public GameObject spriteInviting_;
	public GameObject spriteFriendPrepared_;
	public GameObject spriteAvatar_;
	public GameObject spriteFriendInviting_;
	public GameObject spriteReady_;

    private FWUIUserData userData;

    public enum CellStatus
    {
        STATUS_NONE = 0,
        STATUS_NORMAL = 1,      
        STATUS_INVITING = 2,        // 正在邀请
        STATUS_INVITED = 3,     // 已经被邀请
        STATUS_CANT_INVITE = 4, //不能被邀请       
    }

    /// <summary>
    /// Starts as NORMAL, so a first switch to NORMAL skips the button restyle and keeps the
    /// prefab's own sprites.
    /// </summary>
    private CellStatus status_ = CellStatus.STATUS_NORMAL;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(buttonInvite_).onClick = onButtonInviteClicked;
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    private void onButtonInviteClicked(GameObject obj)
    {
        // Clicks in any other state broadcast nothing.
        if (status_ == CellStatus.STATUS_NORMAL)
        {
            // 发送邀请
            Messenger.Broadcast<int>(FWEventType.U2U_InviteFriend, userData.id);
        }else if(status_ == CellStatus.STATUS_INVITING)
        {
            // 取消邀请
            Messenger.Broadcast<int>(FWEventType.U2U_CancelInviteFriend, userData.id);
        }
    }

    public void showInviteButton(bool isShow)
    {
        // Only toggles visibility; a later switchStatus may show or hide the button again.
        NGUITools.SetActive(buttonInvite_, isShow);
    }

    public void updateCell(FWUIUserData data)
    {
        userData = data;
        labelName_.GetComponent<UILabel>().text = data.name;
        labelScore_.GetComponent<UILabel>().text = data.score.ToString();
        spriteInsignia_.GetComponent<UISprite>().spriteName = Utils.getPvPLadderSpriteNameByLevel(data.ladder_level);
        AvatarConfig aa = ConfigurationManager.Instance.AvatarConfig;
        // The avatar sprite comes from the avatar config entry keyed by the user's avatarId.
        spriteAvatar_.GetComponent<UISprite>().spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[data.avatarId].strSpriteFileName;
    }

    public void updateCellStatus(TeamMatchItemState userState)
    {
        // Stays NONE for any state not listed below; switchStatus has no case for NONE, so only
        // status_ changes.
        CellStatus nextStatus = CellStatus.STATUS_NONE;

        switch (userState)
        {
            case TeamMatchItemState.CanInvite:
                nextStatus = CellStatus.STATUS_NORMAL;
                break;
            case TeamMatchItemState.Inviting:
                nextStatus = CellStatus.STATUS_INVITING;
                break;
            case TeamMatchItemState.Invited:
                nextStatus = CellStatus.STATUS_INVITED;
                break;

            case TeamMatchItemState.NoInvite:
            case TeamMatchItemState.Playing:
            case TeamMatchItemState.Rest:
            case TeamMatchItemState.Offline:
                nextStatus = CellStatus.STATUS_CANT_INVITE;
                break;
            default:
                break;
        }

        switchStatus(status_, nextStatus);
    }    

    private void switchStatus(CellStatus status, CellStatus nextStatus)
    {
        switch(nextStatus)
        {
            case CellStatus.STATUS_NORMAL:
                // Any previous status other than NORMAL restores the buy-style button sprites and
                // the invite label.
                if (status == CellStatus.STATUS_INVITING || status == CellStatus.STATUS_NONE || status == CellStatus.STATUS_INVITED || status == CellStatus.STATUS_CANT_INVITE)
                {
                    UIButton bt = buttonInvite_.GetComponent<UIButton>();
                    bt.normalSprite = "Button_MarketGoods_Buy";
                    bt.hoverSprite = "Button_MarketGoods_Buy";
                    bt.pressedSprite = "Button_MarketGoods_Buy_Press";
                    bt.disabledSprite = "Button_MarketGoods_Buy";
                    NGUITools.SetActive(spriteInvite_, true);
                    NGUITools.SetActive(spriteInviting_, false);
                }

                if (status == CellStatus.STATUS_CANT_INVITE)
                {
                    UIButton bt = buttonInvite_.GetComponent<UIButton>();
                    bt.enabled = true;
                }
                NGUITools.SetActive(buttonInvite_, true);
				NGUITools.SetActive(spriteFriendPrepared_, false);
				NGUITools.SetActive(spriteFriendInviting_, false);
				NGUITools.SetActive(spriteReady_,false);
                break;
            case CellStatus.STATUS_INVITING:
                // The inviting look is applied only when coming from NORMAL; from any other status
                // only status_ is updated, so nothing visible changes.
                if (status == CellStatus.STATUS_NORMAL)
                {
                    UIButton bt = buttonInvite_.GetComponent<UIButton>();
                    bt.normalSprite = "button_pvp_inviting_normal";
                    bt.hoverSprite = "button_pvp_inviting_normal";
                    bt.pressedSprite = "button_pvp_inviting_pressed";
                    bt.disabledSprite = "button_pvp_inviting_normal";
                    NGUITools.SetActive(spriteInvite_, false);
                    NGUITools.SetActive(spriteInviting_, true);
					NGUITools.SetActive(spriteFriendInviting_, true);

                }
                break;
            case CellStatus.STATUS_INVITED:
                // A friend who has accepted loses the button and shows the prepared and ready
                // markers instead.
                NGUITools.SetActive(buttonInvite_, false);
				NGUITools.SetActive(spriteFriendInviting_, false);
				NGUITools.SetActive(spriteFriendPrepared_, true);
				NGUITools.SetActive(spriteReady_,true);
                break;

            case CellStatus.STATUS_CANT_INVITE:
                // Hides the button and every marker so the friend cannot be invited.
                NGUITools.SetActive(buttonInvite_, false);
				NGUITools.SetActive(spriteFriendPrepared_, false);
				NGUITools.SetActive(spriteFriendInviting_, false);
				NGUITools.SetActive(spriteReady_,false);
                break;
        }
        // Recorded last so the checks above compare against the previous status.
        status_ = nextStatus;
    }	
}
