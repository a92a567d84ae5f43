using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mail page: asks for the mail on Start and shows a row per mail (title, sender, text, first
/// award). Reading an unread mail receives its award; the list is then asked again, and the
/// user data is read again by GameController.
/// </summary>
public class MailPage : MonoBehaviour {

	public GameObject buttonClose_;

	public GameObject gridMail_;

	private List<GameObject> cellList_ = new List<GameObject>();

	private Dictionary<GameObject, UIMail> mailOfButton_ = new Dictionary<GameObject, UIMail>();

	// Use this for initialization
	void Start () {
		PackageAndBuildData.AddTweenScale(this.gameObject);

		UIEventListener.Get(buttonClose_).onClick = onButtonCloseClicked;

		Messenger.Broadcast<int>(FWEventType.U2G_RequestMail, 0);
	}

	private void OnEnable() {
		Messenger.AddListener<List<UIMail>, int>(FWEventType.G2U_RespondMail, onMailRespond);
		Messenger.AddListener<NetWorkHttpError>(FWEventType.G2U_RespondReadMail, onReadMailRespond);
	}

	private void OnDisable() {
		Messenger.RemoveListener<List<UIMail>, int>(FWEventType.G2U_RespondMail, onMailRespond);
		Messenger.RemoveListener<NetWorkHttpError>(FWEventType.G2U_RespondReadMail, onReadMailRespond);
	}

	private void onMailRespond(List<UIMail> listMail, int nowTime)
	{
		foreach (GameObject cell in cellList_) {
			NGUITools.Destroy(cell);
		}
		cellList_.Clear();
		mailOfButton_.Clear();

		for (int i = 0; i < listMail.Count; i++) {
			UIMail mail = listMail[i];
			GameObject cell = NGUITools.AddChild(gridMail_, (GameObject)Resources.Load("UI/Main/MailItem"));
			cell.name = "MailItem" + i.ToString();

			cell.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = mail.title;
			FWUIUserData sender = FWUserManager.GetInstance().GetUserData(mail.from);
			cell.transform.FindChild("LabelSender").GetComponent<UILabel>().text = sender != null ? sender.name : string.Empty;
			cell.transform.FindChild("LabelText").GetComponent<UILabel>().text = mail.Message;

			// Only the first award is drawn.
			GameObject award = cell.transform.FindChild("Award").gameObject;
			if (mail.listReword != null && mail.listReword.Count > 0) {
				award.transform.FindChild("SpriteGoods").GetComponent<UISprite>().spriteName = UITools.getGoodsIconSpriteName(mail.listReword[0].rewards);
				award.transform.FindChild("LabelCount").GetComponent<UILabel>().text = mail.listReword[0].count.ToString();
			} else {
				award.SetActive(false);
			}

			// A mail already read has nothing left to receive.
			GameObject buttonRead = cell.transform.FindChild("ButtonRead").gameObject;
			buttonRead.SetActive(mail.state == UIMailState.UnRead);
			UIEventListener.Get(buttonRead).onClick = onButtonReadClicked;
			mailOfButton_[buttonRead] = mail;

			cellList_.Add(cell);
		}
		gridMail_.GetComponent<UIGrid>().Reposition();
	}

	private void onButtonReadClicked(GameObject obj)
	{
		Messenger.Broadcast<List<long>>(FWEventType.U2G_ReadMail, new List<long> { mailOfButton_[obj].id });
	}

	private void onReadMailRespond(NetWorkHttpError error)
	{
		if (error.nCode != 0) {
			TipsLayer.showError(error.nCode, gameObject);
			return;
		}
		Messenger.Broadcast<int>(FWEventType.U2G_RequestMail, 0);
	}

	private void onButtonCloseClicked(GameObject obj)
	{
		Messenger.Broadcast(FWEventType.U2U_RemoveMailPage);
	}
}
