/*
 * Builds the shop page and runs its buy flow through Messenger events. Start finds the tab buttons
 * and both grids, wires the buttons, requests the shop list and hides the panel behind a waiting
 * layer. HandleeventReplyGoods turns the reply into UIMarketGoods, sorts them onto a material list
 * (page 1) or a coin list (page 2) and instantiates one MarketGoodsItem row per entry. A row click
 * reaches BuyProps, which opens a confirm dialog; CompleteAlert sends U2G_Purchase, and
 * RespondBuyProps reports the outcome and forgets the pending row. Listeners live from OnEnable to
 * OnDisable, so a disabled page gets no replies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop page with two tabs. It asks for the goods list on Start and stays invisible until the
/// reply arrives.
/// </summary>
public class MarketPage : UIPageBase
{
	protected GameObject _closeButton;

	protected GameObject _MaterialButton;

	protected GameObject _CoinButton;

	protected GameObject _CoinGoodsGrid;

	protected GameObject _MaterialGoodsGrid;

	protected GameObject _alertWindow;

	private List<UIMarketGoods> _ListMarketGoods;

	/// <summary>
	/// Every row created by UIInitGoods, made on first use; RefreshGoodsList walks it and
	/// DestroySelf drops it.
	/// </summary>
	private List<GameObject> _listGoodsItems;

	private List<UIMarketGoods> _MateriallistGoods = new List<UIMarketGoods>();

	private List<UIMarketGoods> _CoinlistGoods = new List<UIMarketGoods>();

	/// <summary>
	/// Material tab by default; set goodsType before Start for InitToggle and ShowGoods to open on
	/// the coin tab.
	/// </summary>
	private MarketGoodsType _SelectGoodsType = MarketGoodsType.MaterialGoods;

	/// <summary>
	/// Row whose purchase is pending: set by BuyProps, used for the success animation and cleared
	/// at the end of every RespondBuyProps.
	/// </summary>
	private GameObject purchasedItemObject_;

	private GameObject ConfirmWindow;

	/// <summary>
	/// Goods of the open confirm dialog; CompleteAlert reads its type and price.
	/// </summary>
	private UIMarketGoods _goods;

	public MarketGoodsType goodsType
	{
		set
		{
			this._SelectGoodsType = value;
		}
	}

	private void Start()
	{
		this._closeButton = base.transform.FindChild("CloseButton").gameObject;
		this._CoinButton = base.transform.FindChild("CoinGoodsBtn").gameObject;
		this._MaterialButton = base.transform.FindChild("MaterialGoodsBtn").gameObject;
		this._CoinGoodsGrid = base.transform.FindChild("CoinGoodsList").gameObject;
		this._MaterialGoodsGrid = base.transform.FindChild("MaterialGoodsList").gameObject;
		this.OnButtonRegister();
		this.RequestMarketGoods();
		this.UIInitAllGoods();
		this.ShowGoods();
		this.InitToggle();
		base.gameObject.GetComponent<UIPanel>().alpha = 0f;
		// HandleeventReplyGoods removes this waiting layer and sets alpha back to 1 on both
		// branches of the reply.
		Messenger.Broadcast(FWEventType.G2U_ShowWaitingLayer);
	}

	private void RequestMarketGoods()
	{
		// The reply arrives as G2U_RespondShopList and goes to HandleeventReplyGoods, which
		// OnEnable registered before Start ran.
		Messenger.Broadcast<FWMarketType, string>(FWEventType.U2G_RequestShopList, FWMarketType.Shop, "Market");
	}

	/// <summary>
	/// startsActive only sets each UIToggle's initial state; later tab changes go through
	/// HandMarketEvent.
	/// </summary>
	private void InitToggle()
	{
		switch (this._SelectGoodsType)
		{
		case MarketGoodsType.CoinGoods:
			this._CoinButton.GetComponent<UIToggle>().startsActive = true;
			this._MaterialButton.GetComponent<UIToggle>().startsActive = false;
			break;
		case MarketGoodsType.MaterialGoods:
			this._CoinButton.GetComponent<UIToggle>().startsActive = false;
			this._MaterialButton.GetComponent<UIToggle>().startsActive = true;
			break;
		}
	}

	private void OnEventRegister()
	{
		Messenger.AddListener<GameObject>(FWEventType.U2U_AlertBuyGoodsPanel, new Callback<GameObject>(this.BuyProps));
		Messenger.AddListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, new Callback<NetWorkHttpError>(this.RespondBuyProps));
		Messenger.AddListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, new Callback<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(this.HandleeventReplyGoods));
	}

	/// <summary>
	/// nCode 0 means success: a "purchase succeeded" tip, the animation from the bought row, and
	/// fresh bag and balance requests. For Err_TX every transaction error code shows the same
	/// not-enough-diamonds error; other codes show their configured description, and codes absent
	/// from HttpErrorConfig show no tip.
	/// </summary>
	private void RespondBuyProps(NetWorkHttpError error)
	{
		Debug.Log(error.strMsg);
		if (error.nCode == 0)
		{
			TipsLayer.showTips("购买成功", base.gameObject, false);
			this.handlePurchaseSuccessAnimation(this.purchasedItemObject_);
			Messenger.Broadcast(FWEventType.U2G_RequestBag);
			Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
		}
		else if (TXHttpNetworkErrorCode.Err_TX == error.nCode)
		{
			if (TXHttpNetworkErrorCode.Err_Lack_Of_Balance == error.txError.errCode)
			{
				TipsLayer.showError("钻石不足哦", base.gameObject, false);
			}
			else if (TXHttpNetworkErrorCode.Err_Default != error.txError.errCode)
			{
				TipsLayer.showError("钻石不足哦", base.gameObject, false);
			}
			else
			{
				TipsLayer.showError("钻石不足哦", base.gameObject, false);
			}
		}
		else if (ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary.ContainsKey(error.nCode))
		{
			TipsLayer.showError(ConfigurationManager.Instance.HttpErrorConfig.ErrorDictionary[error.nCode].Description, base.gameObject, false);
		}
		Debug.Log(error.nCode.ToString());
		this.restorePurchasedItem();
	}

	private void restorePurchasedItem()
	{
		this.purchasedItemObject_ = null;
	}

	private void handlePurchaseSuccessAnimation(GameObject targetObject)
	{
		if (null == targetObject)
		{
			return;
		}
		GameObject goodsSprite = targetObject.transform.FindChild("GoodsSprite").gameObject;
		if (null == goodsSprite)
		{
			return;
		}
		MarketGoodsItem goodsItem = targetObject.GetComponent<MarketGoodsItem>();
		UIPropsType type = goodsItem.goods.type;
		// Sends the item type with the sprite's world x and y, z forced to 0, as the animation's
		// start point.
		Messenger.Broadcast<UIPropsType, Vector3>(FWEventType.U2U_DoGoldPurchaseAnimation, type, new Vector3(goodsSprite.transform.position.x, goodsSprite.transform.position.y, 0f));
	}

	private void OnButtonRegister()
	{
		UIEventListener.Get(this._closeButton).onClick = new UIEventListener.VoidDelegate(this.HandMarketEvent);
		UIEventListener.Get(this._CoinButton).onClick = new UIEventListener.VoidDelegate(this.HandMarketEvent);
		UIEventListener.Get(this._MaterialButton).onClick = new UIEventListener.VoidDelegate(this.HandMarketEvent);
	}

	/// <summary>
	/// Dispatches on the clicked object's name, so the scene objects must keep the names
	/// CloseButton, CoinGoodsBtn and MaterialGoodsBtn.
	/// </summary>
	private void HandMarketEvent(GameObject Button)
	{
		if (Button.name.Equals("CloseButton"))
		{
			Messenger.Broadcast(FWEventType.U2U_RemoveMarketPage);
		}
		else if (Button.name.Equals("CoinGoodsBtn"))
		{
			this.ChangeMarketGoodsType(MarketGoodsType.CoinGoods);
		}
		else if (Button.name.Equals("MaterialGoodsBtn"))
		{
			this.ChangeMarketGoodsType(MarketGoodsType.MaterialGoods);
		}
	}

	private void ChangeMarketGoodsType(MarketGoodsType Type)
	{
		this._SelectGoodsType = Type;
		this.ShowGoods();
	}

	private void HandleeventReplyGoods(NetWorkHttpError Error, List<MarketGoods> listGoods, FWMarketType Type, List<MarketGoodsTitleData> listTitle)
	{
		// An empty goods list or title list shows the page without rows and removes the waiting
		// layer.
		if (listGoods != null && listGoods.Count > 0 && listTitle != null && listTitle.Count > 0)
		{
			base.gameObject.GetComponent<UIPanel>().alpha = 1f;
			Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
			PackageAndBuildData.AddTweenScale(base.gameObject, delegate
			{
			});
			// The break sits outside the if, so only listTitle[0] is examined: "props" with nPage
			// 1 gives the material button Label_Title_Dia and the coin button
			// Label_Title_Material, "props" with any other nPage sets them the other way round,
			// and any other title changes nothing.
			foreach (MarketGoodsTitleData titleData in listTitle)
			{
				if (titleData.title == "props")
				{
					if (titleData.nPage == 1)
					{
						this._MaterialButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Label_Title_Dia";
						this._CoinButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Label_Title_Material";
					}
					else
					{
						this._MaterialButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Label_Title_Material";
						this._CoinButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Label_Title_Dia";
					}
				}
				break;
			}
			int i = 0;
			while (i < listGoods.Count)
			{
				// Entries with nGoods_Show 0 stay out of the shop.
				if (listGoods[i].nGoods_Show != 0)
				{
					UIMarketGoods marketGoods = new UIMarketGoods();
					// The Dictionary indexer throws KeyNotFoundException when nGoodsId has no item
					// config, which stops the loop before the remaining entries and
					// UIInitAllGoods.
					ItemInfo itemInfo = ConfigurationManager.Instance.ItemConfig.DicItemConfig[listGoods[i].nGoodsId];
					// The goods id doubles as the UIPropsType value; MarketGoodsItem later matches
					// it against listBuff types.
					marketGoods.type = (UIPropsType)listGoods[i].nGoodsId;
					marketGoods.payMent = listGoods[i].PayMent;
					marketGoods.price = listGoods[i].nGoods_Price;
					marketGoods.describe = itemInfo.strItemDesc;
					marketGoods.name = itemInfo.strItemName;
					marketGoods.haveCount = listGoods[i].nGoods_Count;
					marketGoods._priority = listGoods[i].nGoods_priority;
					marketGoods.strSpriteIcon = itemInfo.strSpriteIcon;
					// Page 1 feeds the material tab, page 2 the coin tab; any other page is
					// dropped.
					switch (listGoods[i].nGoods_Page)
					{
					case 1:
						this._MateriallistGoods.Add(marketGoods);
						break;
					case 2:
						this._CoinlistGoods.Add(marketGoods);
						break;
					}
				}
				i++;
			}
			this.UIInitAllGoods();
		}
		else
		{
			base.gameObject.GetComponent<UIPanel>().alpha = 1f;
			Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
		}
	}

	/// <summary>
	/// Exactly one grid is active for either of the two types.
	/// </summary>
	private void ShowGoods()
	{
		switch (this._SelectGoodsType)
		{
		case MarketGoodsType.MaterialGoods:
			this._CoinGoodsGrid.SetActive(false);
			this._MaterialGoodsGrid.SetActive(true);
			break;
		case MarketGoodsType.CoinGoods:
			this._CoinGoodsGrid.SetActive(true);
			this._MaterialGoodsGrid.SetActive(false);
			break;
		}
	}

	private UIMarketGoods InitGoods(string GoodsName, string Describe, UIPropsType Type, UIPayment PyMent, float Price)
	{
		return new UIMarketGoods
		{
			name = GoodsName,
			describe = Describe,
			type = Type,
			payMent = PyMent,
			price = Price
		};
	}

	private void InitGoodsList()
	{
	}

	/// <summary>
	/// Finds tagged rows in the whole scene, not just under this page. Destroy takes effect at the
	/// end of the frame, so SetActive(false) hides each row at once.
	/// </summary>
	private void ClearMarket()
	{
		GameObject[] marketItems = GameObject.FindGameObjectsWithTag("UI_MarketPageItem");
		for (int i = 0; i < marketItems.Length; i++)
		{
			GameObject obj = marketItems[i];
			UnityEngine.Object.Destroy(obj);
			obj.SetActive(false);
			obj = null;
		}
	}

	/// <summary>
	/// Does nothing for a null or empty list and leaves InfoLabel as it was; otherwise it hides
	/// InfoLabel and adds the rows under ListName/Panel.
	/// </summary>
	private void UIInitGoods(string ListName, List<UIMarketGoods> ListGoods)
	{
		GameObject infoLabel = base.gameObject.transform.FindChild("InfoLabel").gameObject;
		if (ListGoods != null && ListGoods.Count > 0)
		{
			if (this._listGoodsItems == null)
			{
				this._listGoodsItems = new List<GameObject>();
			}
			infoLabel.SetActive(false);
			GameObject listRoot = base.gameObject.transform.FindChild(ListName).gameObject;
			GameObject panel = listRoot.transform.FindChild("Panel").gameObject;
			int itemIndex = 0;
			Vector3 nextItemPosition = Vector3.zero;
			foreach (UIMarketGoods goods in ListGoods)
			{
				GameObject itemObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/main/MarketGoodsItem"));
				// Names restart at item1 for each list, so both grids hold an item1.
				itemObject.name = "item" + ++itemIndex;
				itemObject.transform.parent = panel.transform;
				itemObject.transform.localPosition = nextItemPosition;
				itemObject.transform.localScale = new Vector3(1f, 1f, 1f);
				itemObject.tag = "UI_MarketPageItem";
				itemObject.AddComponent<MarketGoodsItem>();
				// goods and manager are set straight after AddComponent, before the row's Start
				// runs, and Start is where the row reads them.
				itemObject.GetComponent<MarketGoodsItem>().goods = goods;
				itemObject.GetComponent<MarketGoodsItem>().manager = base.gameObject;
				// Rows stack downward by each row widget's height: with 120-unit rows they sit at
				// y 0, -120, -240.
				nextItemPosition -= new Vector3(0f, itemObject.GetComponent<UIWidget>().localSize.y, 0f);
				this._listGoodsItems.Add(itemObject);
			}
			// SendMessage requires a SetPanel receiver on this GameObject; Unity logs an error
			// when none exists.
			base.gameObject.SendMessage("SetPanel");
		}
	}

	private void UIInitAllGoods()
	{
		// Coin rows are built before material rows, and both go into the same _listGoodsItems.
		this.UIInitGoods("CoinGoodsList", this._CoinlistGoods);
		this.UIInitGoods("MaterialGoodsList", this._MateriallistGoods);
	}

	/// <summary>
	/// Re-runs SetData on every row so states and held counts follow the current user data;
	/// _listGoodsItems must already exist.
	/// </summary>
	private void RefreshGoodsList()
	{
		foreach (GameObject itemObject in this._listGoodsItems)
		{
			itemObject.GetComponent<MarketGoodsItem>().SetData();
		}
		Logs.Log("RefreshFriendList End--------", LogLevel.NORMAL);
	}

	public override void DestroySelf()
	{
		if (this._listGoodsItems != null)
		{
			this._listGoodsItems.Clear();
		}
		this._listGoodsItems = null;
		this._goods = null;
		// Destroying the page also destroys the rows, since they are parented under its grids.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void LockedUI(bool bLock)
	{
		// Locking passes false to SetButtonState and unlocking passes true.
		this.SetButtonState(!bLock);
	}

	public void SetButtonState(bool bTrue)
	{
	}

	public void BuyProps(GameObject targetObject)
	{
		// Both the row and its goods are kept: the row for the success animation, the goods for
		// CompleteAlert.
		this.purchasedItemObject_ = targetObject;
		MarketGoodsItem goodsItem = targetObject.GetComponent<MarketGoodsItem>();
		this._goods = goodsItem.goods;
		string currencyName = string.Empty;
		switch (this._goods.payMent)
		{
		case UIPayment.Coin:
			currencyName = "金币";
			break;
		case UIPayment.Diamond:
			currencyName = "钻石";
			break;
		case UIPayment.RMB:
			currencyName = "人民币";
			break;
		}
		// The question reads "spend price + currency to buy name?", with NGUI colour tags around
		// the price and name; the currency names are gold coin, diamond and RMB.
		this.ConfirmWindow = ConfirmLayer.show(base.gameObject, string.Concat(new object[]
		{
			"是否花费[F9F900]",
			this._goods.price,
			currencyName,
			"[-]购买[F9F900]",
			this._goods.name,
			"[-]?"
		}), new ConfirmLayer.ConfirmDelegate(this.CompleteAlert), new ConfirmLayer.CancelDelegate(this.CancelAlert), 89);
	}

	public void CompleteAlert(GameObject Button)
	{
		// The price is cast to int, so a fractional price is truncated (9.9 becomes 9); the dialog
		// is destroyed right after the request is sent.
		Messenger.Broadcast<int, int, int, int>(FWEventType.U2G_Purchase, 0, (int)this._goods.type, (int)this._goods.price, 1);
		UnityEngine.Object.Destroy(this.ConfirmWindow);
	}

	public void CancelAlert(GameObject Button)
	{
		// Cancelling leaves purchasedItemObject_ set until the next BuyProps replaces it.
		UnityEngine.Object.Destroy(this.ConfirmWindow);
	}

	private void RemoveAlertWindow(bool bAnimation = true)
	{
		// With animation the window tweens back over 0.1 s and is cleared after the same delay;
		// without animation it is destroyed at once and the field is nulled.
		if (this._alertWindow != null)
		{
			if (bAnimation)
			{
				this._alertWindow.GetComponent<UIPageBase>().BackForAnimation(0.1f, 0f, UITweener.Method.Linear);
				CallLaterMono.instance.delayCall(UIManager.GetInstance().ClearObjPage(this._alertWindow, 0.1f));
			}
			else
			{
				this._alertWindow.GetComponent<UIPageBase>().DestroySelf();
				this._alertWindow = null;
			}
		}
	}

	private void OnEnable()
	{
		this.OnEventRegister();
	}

	/// <summary>
	/// Removing with newly built delegates works because delegates to the same method on the same
	/// instance compare equal.
	/// </summary>
	private void OnDisable()
	{
		this.EventUnRegister();
	}

	private void EventUnRegister()
	{
		Messenger.RemoveListener<GameObject>(FWEventType.U2U_AlertBuyGoodsPanel, new Callback<GameObject>(this.BuyProps));
		Messenger.RemoveListener<NetWorkHttpError>(FWEventType.G2U_RespondPurchase, new Callback<NetWorkHttpError>(this.RespondBuyProps));
		Messenger.RemoveListener<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(FWEventType.G2U_RespondShopList, new Callback<NetWorkHttpError, List<MarketGoods>, FWMarketType, List<MarketGoodsTitleData>>(this.HandleeventReplyGoods));
	}
}
