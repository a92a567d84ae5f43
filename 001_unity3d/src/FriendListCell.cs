/*
 * One row of the friend ranking list. initCell shows the rank as a sprite for places 1 to 3 and as
 * a number otherwise. It also fills name, total combat power, score and avatar, hides both buttons
 * and resets the challenge state. The stored user id is the payload of the send-power and
 * challenge broadcasts, so initCell must run before either button is clicked. The send-power
 * button is shown or hidden later through the three send-power methods.
 */
using UnityEngine;

public class FriendListCell : MonoBehaviour {
	/*
	 * 排行Label
	 */
	public GameObject labelRank_;
	
	/*
	 * 排行Sprite
	 */
	public GameObject spriteRank_;
	
	/*
	 * 头像
	 */
	public GameObject spriteAvatar_;
	
	/*
	 * 姓名
	 */
	public GameObject labelName_;
	
	/*
	 * 战斗力
	 */
	public GameObject labelPower_;
	
	/*
	 * 积分
	 */
	public GameObject labelScore_;
	
	/*
	 * 挑战按钮
	 */
	public GameObject buttonChallenge_;
	
	/*
	 * 挑战文字
	 */
	public GameObject spriteLabelChallenge_;
	
	/*
	 * 挑战中文字
	 */
	public GameObject spriteLabelInviting_;
  
    public GameObject buttonSendPower_;

    public enum ChallengeState
    {
        STATE_CAN_CHALLENGE       = 0,
        STATE_CANT_CHALLENGE      = 1,
        STATE_INVITING            = 2,
    }

    private int userID_; 
    private ChallengeState state_ = ChallengeState.STATE_CANT_CHALLENGE;

    // Use this for initialization
    void Start () {
        UIEventListener.Get(buttonChallenge_).onClick = onButtonChallengeClicked;
        UIEventListener.Get(buttonSendPower_).onClick = onButtonSendPowerClicked;

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void initCell(FWUIUserData data, int rank)
    {
        userID_ = data.id;

        // Rank 1 uses sprite_friend_rank_1, while rank 4 and above show the number in the label;
        // only one of the two stays active.
        bool bShowRank = rank <= 3;
        if (bShowRank)
        {
            spriteRank_.GetComponent<UISprite>().spriteName = "sprite_friend_rank_" + rank.ToString();
        }
        else
        {
            labelRank_.GetComponent<UILabel>().text = rank.ToString();
        }

        NGUITools.SetActive(spriteRank_, bShowRank);
        NGUITools.SetActive(labelRank_, !bShowRank);



        labelName_.GetComponent<UILabel>().text = data.name;
        labelPower_.GetComponent<UILabel>().text = data.CalcTotalCombatPower().ToString();

        labelScore_.GetComponent<UILabel>().text = data.score.ToString();
        NGUITools.SetActive(buttonChallenge_, false);
        NGUITools.SetActive(buttonSendPower_, false);
        //图片名称
        spriteAvatar_.GetComponent<UISprite>().spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[data.avatarId].strSpriteFileName;

        state_ = ChallengeState.STATE_CANT_CHALLENGE;
    }

    public void challenge()
    {
    }

    public void cancelChallenge()
    {
    }

    private void onButtonSendPowerClicked(GameObject obj)
    {
        Messenger.Broadcast<int>(FWEventType.U2U_SendPower, userID_);
    }


    private void onButtonChallengeClicked(GameObject obj)
    {
        // A click broadcasts U2U_ChallengeFriend in the can-challenge state and
        // U2U_CancelChallengeFriend in the can't-challenge state. In the inviting state it does
        // nothing.
        if (ChallengeState.STATE_CAN_CHALLENGE == state_)
        {
            Messenger.Broadcast<int>(FWEventType.U2U_ChallengeFriend, userID_);
        }
        else if (ChallengeState.STATE_CANT_CHALLENGE == state_)
        {
            Messenger.Broadcast<int>(FWEventType.U2U_CancelChallengeFriend, userID_);
        }
    }

    public void sendPowerSuccess()
    {
        NGUITools.SetActive(buttonSendPower_, false);
    }

    public void canSendPower()
    {
        NGUITools.SetActive(buttonSendPower_, true);
    }

    public void cannotSendPower()
    {
        NGUITools.SetActive(buttonSendPower_, false);
    }
}
