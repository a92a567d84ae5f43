/*
 * Shows a list of power goods, asks for confirmation when one is bought, sends the purchase
 * request and reacts to the server's answer. Start builds one cell per entry of powerList, so
 * powerList must be assigned before Start runs. A cell's buy click arrives through Messenger only
 * while the panel is enabled. The click handler stores the item id, price and cell index, and
 * these stay set until the confirmation is cancelled or a purchase response arrives. On success
 * the stored cell index locates the avatar whose world position is broadcast for the purchase
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Groups a display name, sprite name and price for one purchasable item.
/// </summary>
public struct PowerPurchaseInfo
{
	public string name;
	public string spriteName;
	public int price;

	public PowerPurchaseInfo(string name, string spriteName, int price){
		this.name = name;
		this.spriteName = spriteName;
		this.price = price;
	}
}

public class PanelPowerPurchase : MonoBehaviour {

	public GameObject scrollviewPurchase_;

	public GameObject gridPurchase_;

	public GameObject buttonBack_;

	/// <summary>
	/// Dialog created by onCellButtonClicked and destroyed by whichever of onCompleteAlert or
	/// onCancelAlert runs.
	/// </summary>
	private GameObject confirmWindow_;
	
	/// <summary>
	/// Pending purchase state, filled on a cell click and reset to 0 by restorePurchasedItem.
	/// </summary>
	private int purchasedItemID_;
	private int purchasedItemPrice_;

	/// <summary>
	/// Cells kept in powerList order, so a cell's index also indexes this list for the success
	/// animation.
	/// </summary>
	private List<GameObject> cellList_;
	private int cellIndex_;

	/// <summary>
	/// Goods to list; it must be set before Start, because initPurchaseList reads its Count.
	/// </summary>
	public List<MarketGoods> powerList{ get; set; }

	// Use this for initialization
	void Start () {

		cellList_ = new List<GameObject>();

		UIEventListener.Get(buttonBack_).onClick = onButtonBackClicked;
		initPurchaseList();

		PackageAndBuildData.AddTweenScale(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Listeners are added on enable and removed on disable, so clicks and purchase responses are
	/// not handled while the panel is inactive.
	/// </summary>
	private void OnEnable() {
		Messenger.AddListener<GameObject, int, int>(FWEventType.U2U_PowerPurchaseCellButtonClicked, onCellButtonClicked);

		Messenger.AddListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, onPropPurchaseRespond);
	}

	private void OnDisable(){
		Messenger.RemoveListener<GameObject, int, int>(FWEventType.U2U_PowerPurchaseCellButtonClicked, onCellButtonClicked);

		Messenger.RemoveListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, onPropPurchaseRespond);
	}

	private void initPurchaseList(){
		Vector3 pos = Vector3.zero;
		for(int i = 0; i < powerList.Count; i++){
			GameObject powerCell = NGUITools.AddChild(gridPurchase_, (GameObject)Resources.Load("UI/PowerPurchase/PowerPurchaseCell"));
			powerCell.name = "PowerPurchaseCell" + i.ToString();

			powerCell.GetComponent<PowerPurchaseCell>().init(powerList[i]);
			powerCell.GetComponent<PowerPurchaseCell>().index = i;
			powerCell.transform.localPosition = pos;
			// Cells are stacked upward, each one placed at the previous position plus that cell's
			// widget height; heights of 100 give y = 0, 100, 200.
			pos = pos + new Vector3(0, powerCell.GetComponent<UIWidget>().localSize.y, 0);

			cellList_.Add(powerCell);
		}
	}

	// 道具购买后，服务器返回购买成功消息
	private void onPropPurchaseRespond(NetWorkHttpError error)
	{
		// Three outcomes: a nonzero code other than Err_TX shows the generic error for that code;
		// Err_TX shows an insufficient-balance text for Err_Lack_Of_Balance and the server's
		// message otherwise; code 0 counts as success.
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

			// 执行购买成功特效
			handlePurchaseSuccessAnimation(cellIndex_, purchasedItemID_);
		}

		// Pending state is cleared after every response, so the success animation above must run
		// before this line.
		restorePurchasedItem();
	}

	// 根据index，获取头像坐标，然后broadcast出去
	void handlePurchaseSuccessAnimation(int cellIndex, int purchasedItemID)
	{
		// Requires the cell prefab to contain SpriteAvatarBg/SpriteAvatar; the broadcast position
		// has its z forced to 0.
		GameObject sprite = cellList_[cellIndex].transform.FindChild("SpriteAvatarBg/SpriteAvatar").gameObject;
		Messenger.Broadcast<int, Vector3>(FWEventType.U2U_DoPowerPurchaseAnimation, purchasedItemID, new Vector3(sprite.transform.position.x, sprite.transform.position.y, 0f));
	}

	private void onButtonBackClicked(GameObject obj){
		
		Messenger.Broadcast(FWEventType.U2U_closePowerShopPanel);
	}

	public void onCompleteAlert(GameObject Button)
	{
		// 更新影子总数
		Messenger.Broadcast(FWEventType.U2G_Update_User_Shadow);

		// Sends the stored id and price. Pending state is not cleared here but when the purchase
		// response arrives.
		Messenger.Broadcast<int, int, int, int>(FWEventType.U2G_Purchase, 2, purchasedItemID_, purchasedItemPrice_, 1);

		Destroy(this.confirmWindow_);	
	}
	
	public void onCancelAlert(GameObject Button)
	{
		// Cancelling sends no request, so the pending state is cleared here instead of in the
		// response handler.
		restorePurchasedItem();

		Destroy(this.confirmWindow_);	
	}

	private void restorePurchasedItem(){
		purchasedItemID_ = 0;
		purchasedItemPrice_ = 0;
		cellIndex_ = 0;
	}

	private void onCellButtonClicked(GameObject cellObject, int itemID, int price){

		purchasedItemID_ = itemID;
		purchasedItemPrice_ = price;
		// The index was set on the cell in initPurchaseList.
		cellIndex_ = cellObject.GetComponent<PowerPurchaseCell>().index;
		
		string content = string.Empty;
		// The text depends on which of four known goods ids was clicked; any other id leaves the
		// content empty, but the dialog still opens. [F9F900]...[-] are NGUI colour tags that
		// highlight the price and the amount.
		if (PanelPvP.GOODS_ID_FULL_POWER == itemID)
		{
			content = "是否花费[F9F900]" + price + "钻石[-]购买[F9F900]全部体力[-]?";
		}
		else if (PanelPvP.GOODS_ID_ONE_POWER == itemID)
		{
			content = "是否花费[F9F900]" + price + "钻石[-]购买[F9F900]1点体力[-]?";
		}
		else if (PanelPvP.GOODS_ID_TEN_POWER == itemID)
		{
			content = "是否花费[F9F900]" + price + "钻石[-]购买[F9F900]10点体力[-]?";
		}
		else if (PanelPvP.GOODS_ID_UNLIMITED_POWER == itemID)
		{
			content = "是否花费[F9F900]" + price + "钻石[-]购买[F9F900]无限体力[-]?";
		}
		
		confirmWindow_ = ConfirmLayer.show(this.gameObject, content, onCompleteAlert, onCancelAlert, 89);
	}
}
