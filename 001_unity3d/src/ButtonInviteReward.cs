/*
 * Drives one invite-reward button. init copies a QQInviteRewardItem's counts into two labels.
 * updateState switches the highlight sprite, the finished sprite and the collider to show whether
 * the reward can be claimed, cannot be claimed yet, or was already claimed. The collider decides
 * whether the button takes clicks, so only the acquirable state is clickable.
 */
using UnityEngine;

public class ButtonInviteReward : MonoBehaviour {

	public enum State
	{
		StateAcquirable			= 0,
		StateUnacquirable  	    = 1,
		StateAcquired	        = 2,
	}

	public GameObject labelRewardCount_;

	public GameObject labelInviteCount_;

	public GameObject spriteFinished_;

    public GameObject spriteHightLight_;

    public QQInviteRewardItem qqInviteRewardItem { get; set; }

    private State state_;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(QQInviteRewardItem item)
	{
        qqInviteRewardItem = item;
		// For example, a rewardCount of 50 shows as "*50" and a requiredInviteCount of 5 shows as
		// "5人".
		labelRewardCount_.GetComponent<UILabel>().text = "*" + qqInviteRewardItem.rewardCount.ToString();
		labelInviteCount_.GetComponent<UILabel>().text = qqInviteRewardItem.requiredInviteCount.ToString() + "人";
        // Every freshly initialised button starts unclickable, so a caller must call updateState
        // to mark it acquirable or acquired.
        updateState(State.StateUnacquirable);
	}

    public void updateState(State state)
    {
        switch (state)
        {
            case State.StateAcquirable:
                NGUITools.SetActive(spriteHightLight_, true);
                NGUITools.SetActive(spriteFinished_, false);
                gameObject.GetComponent<BoxCollider>().enabled = true;
                break;
            case State.StateUnacquirable:
                NGUITools.SetActive(spriteHightLight_, false);
                NGUITools.SetActive(spriteFinished_, false);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                break;
            case State.StateAcquired:
                NGUITools.SetActive(spriteHightLight_, false);
                NGUITools.SetActive(spriteFinished_, true);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                break;
        }
    }
}
