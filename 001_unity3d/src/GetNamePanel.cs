using System;
using UnityEngine;

/// <summary>
/// Naming page of a new player: a random name from the server fills the name field, and OK asks
/// the server to take it. Once the name is taken the page goes and the player carries on as a
/// named player does at sign-in; a refused name shows the error tip and the page stays.
/// </summary>
public class GetNamePanel : MonoBehaviour {

	public GameObject buttonRandom_;
	public GameObject buttonOK_;
	public GameObject labelName_;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(buttonRandom_).onClick = onButtonRandomClicked;
		UIEventListener.Get(buttonOK_).onClick = onButtonOKClicked;
	}

	private void OnEnable() {
		Messenger.AddListener<NetWorkHttpError, string>(FWEventType.G2U_RespondRandomNickName, onRandomNickNameRespond);
		Messenger.AddListener<NetWorkHttpError, string>(FWEventType.G2U_RespondChangeNickName, onChangeNickNameRespond);
	}

	private void OnDisable() {
		Messenger.RemoveListener<NetWorkHttpError, string>(FWEventType.G2U_RespondRandomNickName, onRandomNickNameRespond);
		Messenger.RemoveListener<NetWorkHttpError, string>(FWEventType.G2U_RespondChangeNickName, onChangeNickNameRespond);
	}

	void onButtonRandomClicked(GameObject obj)
	{
		Messenger.Broadcast<int>(FWEventType.U2G_RequestRandomNickName, FWUserManager.GetInstance().SelfData.gender);
	}

	void onButtonOKClicked(GameObject obj)
	{
		Messenger.Broadcast<string>(FWEventType.U2G_RequestChangeNickName, labelName_.GetComponent<UILabel>().text);
	}

	void onRandomNickNameRespond(NetWorkHttpError error, string nickName)
	{
		labelName_.GetComponent<UILabel>().text = nickName;
	}

	void onChangeNickNameRespond(NetWorkHttpError error, string nickName)
	{
		if (error.nCode != 0) {
			TipsLayer.showError(error.nCode, gameObject);
			return;
		}
		FWUIUserData userData = FWUserManager.GetInstance().SelfData;
		Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, userData.id, String.Empty);

		Destroy(gameObject);
		PVETools.CheckPveLevelProcess();
	}
}
