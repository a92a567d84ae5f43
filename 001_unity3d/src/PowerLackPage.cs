/*
 * Page shown when power runs short: it displays current and maximum power, a countdown to
 * recovery, and two paid options that restore full power or one point. initData looks up the
 * labels and computes the remaining seconds, so it must run before the first countdown tick one
 * second after Start. Each button opens a confirm dialog whose accept handler broadcasts a
 * purchase request with a fixed goods id and the price stored by initData. While enabled, the page
 * listens for purchase responses and user-data updates. A successful purchase requests fresh user
 * data, and that reply refreshes the current power label.
 */
using UnityEngine;

public class PowerLackPage : MonoBehaviour {

	public GameObject buttonBack_;
	/// <summary>
	/// Cached by initData and written by refreshUITime on every tick.
	/// </summary>
	private UILabel recoverTimeLabel_;
	/// <summary>
	/// Seconds left until recovery, decremented once a second and never below 0.
	/// </summary>
	private int remainSecs_;
	private int fullRecoverPrice_;
	private int oneRecoverPrice_;
	/// <summary>
	/// Only one dialog is tracked; opening another replaces this reference.
	/// </summary>
	private GameObject confirmWindow_;
	/// <summary>
	/// Cached in initData so onUserDataUpdated can set it without looking it up again.
	/// </summary>
	private UILabel currentPowerLabel_;

	public void initData(int fullRecoverPrice, int oneRecoverPrice) {
		fullRecoverPrice_ = fullRecoverPrice;
		oneRecoverPrice_ = oneRecoverPrice;

		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();

		currentPowerLabel_ = transform.FindChild("SpriteBg/ContentBkg/Middle/PowerContentBkg/CurrentPowerLabel").gameObject.GetComponent<UILabel>();
		currentPowerLabel_.text = userData.power.ToString();

		UILabel totalPowerLabel = transform.FindChild("SpriteBg/ContentBkg/Middle/PowerContentBkg/TotalPowerLabel").gameObject.GetComponent<UILabel>();
		totalPowerLabel.text = userData.maxPower.ToString();

		recoverTimeLabel_ = transform.FindChild("SpriteBg/ContentBkg/Middle/RecoverTimeLabel").gameObject.GetComponent<UILabel>();
		// Remaining time is the recovery period minus the elapsed time; 600 - 150 = 450 seconds
		// shows as 00:07:30.
		remainSecs_ = userData.power_recover_time - userData.power_past_time;
		refreshUITime(remainSecs_);

		UILabel fullPriceLabel = transform.FindChild("SpriteBg/ContentBkg/Bottom/RecoverFullButton/PriceLabel").gameObject.GetComponent<UILabel>();
		fullPriceLabel.text = fullRecoverPrice.ToString();

		UILabel onePriceLabel = transform.FindChild("SpriteBg/ContentBkg/Bottom/RecoverOneButton/PriceLabel").gameObject.GetComponent<UILabel>();
		onePriceLabel.text = oneRecoverPrice.ToString();
	}

	// Use this for initialization
	void Start () {
		initClickEvent();

		// The first tick comes one second after Start, then one every second.
		InvokeRepeating("updateTime", 1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnEnable() {
		Messenger.AddListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, onPropPurchaseRespond);
		Messenger.AddListener<FWUIUserData>(FWEventType.G2U_RespondUserData, onUserDataUpdated);
	}
	private void OnDisable(){
		Messenger.RemoveListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, onPropPurchaseRespond);
		Messenger.RemoveListener<FWUIUserData>(FWEventType.G2U_RespondUserData, onUserDataUpdated);
	}

	// 道具购买后，服务器返回购买成功消息
	private void onPropPurchaseRespond(NetWorkHttpError error)
	{
		// A nonzero code other than Err_TX shows the generic error, Err_TX is split into the
		// balance case and the server's own message, and code 0 counts as success.
		if( error.nCode != 0 && error.nCode != TXHttpNetworkErrorCode.Err_TX){
			// 变成提示，然后不保存商品购买前状态
			TipsLayer.showError(error.nCode, gameObject);
		}
		else if (error.nCode == TXHttpNetworkErrorCode.Err_TX)
		{
			if (error.txError.errCode == TXHttpNetworkErrorCode.Err_Lack_Of_Balance)
			{
				TipsLayer.showError("钻石不够哦", gameObject);
			}
			else
			{
				TipsLayer.showError(error.txError.msg, gameObject);
			}
		}
		else{
			// 弹出购买成功
			TipsLayer.showTips("购买成功", gameObject);
			// 请求玩家数据，ack显示购买的道具
			Messenger.Broadcast<int, string>(FWEventType.U2G_RequestUserData, FWUserManager.GetInstance().GetUserData().id, string.Empty);

			Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
		}
	}

	/// <summary>
	/// Only the current power changes here; the maximum label and the countdown keep the values set
	/// by initData.
	/// </summary>
	void onUserDataUpdated(FWUIUserData data) {
		currentPowerLabel_.text = data.power.ToString();
	}

	void updateTime() {
		// 倒计时，大于0就继续倒计时
		if (remainSecs_ > 0) {
			remainSecs_--;
			refreshUITime(remainSecs_);
		}
	}

	private void onButtonBackClicked(GameObject obj){
		Messenger.Broadcast(FWEventType.U2U_RemovePowerLackPage);
	}

	private void onButtonRecoverFullClicked(GameObject obj){
		string content = "是否花费[F9F900]" + fullRecoverPrice_ + "钻石[-]恢复[F9F900]全部体力[-]?";
		
		confirmWindow_ = ConfirmLayer.show(this.gameObject, content, onCompleteAlertRecoverFullPower, onCancelAlertRecoverFullPower, 89);
	}

	private void onButtonRecoverOneClicked(GameObject obj){
		string content = "是否花费[F9F900]" + oneRecoverPrice_ + "钻石[-]购买[F9F900]1点体力[-]?";

		confirmWindow_ = ConfirmLayer.show(this.gameObject, content, onCompleteAlertRecoverOnePower, onCancelAlertRecoverOnePower, 89);
	}

	// 支付
	public void onCompleteAlertRecoverFullPower(GameObject Button)
	{
		// The goods id is fixed per button, unlike the purchase panel, which sends the clicked
		// cell's id.
		Messenger.Broadcast<int, int, int, int>(FWEventType.U2G_Purchase, 2, PanelPvP.GOODS_ID_FULL_POWER, fullRecoverPrice_, 1);

		Destroy(this.confirmWindow_);	
	}
	
	/// <summary>
	/// Cancelling only closes the dialog, because this page keeps no pending purchase state.
	/// </summary>
	public void onCancelAlertRecoverFullPower(GameObject Button)
	{
		Destroy(this.confirmWindow_);	
	}

	public void onCompleteAlertRecoverOnePower(GameObject Button)
	{
		Messenger.Broadcast<int, int, int, int>(FWEventType.U2G_Purchase, 2, PanelPvP.GOODS_ID_ONE_POWER, oneRecoverPrice_, 1);
		
		Destroy(this.confirmWindow_);	
	}
	
	public void onCancelAlertRecoverOnePower(GameObject Button)
	{
		Destroy(this.confirmWindow_);	
	}

	/// <summary>
	/// Called from Start; the two recover buttons are found by their hierarchy path under
	/// SpriteBg/ContentBkg/Bottom.
	/// </summary>
	private void initClickEvent(){
		UIEventListener.Get(buttonBack_).onClick = onButtonBackClicked;
		GameObject button_recoverFull = transform.FindChild("SpriteBg/ContentBkg/Bottom/RecoverFullButton").gameObject;
		UIEventListener.Get(button_recoverFull).onClick = onButtonRecoverFullClicked;
		GameObject button_recoverOne = transform.FindChild("SpriteBg/ContentBkg/Bottom/RecoverOneButton").gameObject;
		UIEventListener.Get(button_recoverOne).onClick = onButtonRecoverOneClicked;
	}
	
	private void refreshUITime(int remainSecs)
	{
		// 小于等于0时，为0
		if (remainSecs > 0) {
			int num_secs = remainSecs % 60;
			int num_mins = ((remainSecs / 60) % 60);
			int num_hours = (remainSecs / 3600);
			
			string n = string.Format("{0:D2}:{1:D2}:{2:D2}", num_hours, num_mins, num_secs);
			recoverTimeLabel_.text = n;
		}
		else
		{
			recoverTimeLabel_.text = "00:00:00";
		}
	}
}
