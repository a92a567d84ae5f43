using UnityEngine;

/// <summary>
/// Shows the player's ladder level as the home screen's ladder sprite does: its sprite and its
/// name, from the user data.
/// </summary>
public class LadderLevelPage : MonoBehaviour {
	public GameObject buttonBack_;
	public GameObject spriteLadderLevel_;
	public GameObject labelLadderLevel_;

	// Use this for initialization
	void Start () {
		PackageAndBuildData.AddTweenScale(this.gameObject);

		UIEventListener.Get(buttonBack_).onClick = onButtonBackClicked;

		int ladderLevel = FWUserManager.GetInstance().GetUserData().ladder_level;
		spriteLadderLevel_.GetComponent<UISprite>().spriteName = Utils.getPvPLadderSpriteNameByLevel(ladderLevel);
		labelLadderLevel_.GetComponent<UILabel>().text = Utils.getPvPLadderLevelNameByLevel(ladderLevel);
	}

	void onButtonBackClicked(GameObject obj)
	{
		Messenger.Broadcast(FWEventType.U2U_RemoveLadderLevelInfoPanel);
	}
}
