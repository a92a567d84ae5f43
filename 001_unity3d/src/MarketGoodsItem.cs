/*
 * Shows one shop row and turns a click on its buy button into a purchase request. Start finds the
 * child widgets by name, hooks the button and calls SetData, so goods and manager must be assigned
 * before the row's first frame. SetData works out the state from the player's balance and copies
 * the held count, then Refresh writes the name, description, price and payment icon into the
 * widgets. The page's RefreshGoodsList can call SetData again later. A click broadcasts
 * U2U_AlertBuyGoodsPanel carrying this row's GameObject, and the listening page reads the goods
 * from it.
 */
using System;
using UnityEngine;

public class MarketGoodsItem : MonoBehaviour
{
	private GameObject _buyButton;

	private GameObject _goodsImage;

	private GameObject _nameLabel;

	private GameObject _describeLabel;

	private GameObject _paymentSprite;

	private GameObject _priceLabel;

	private bool _bFirst;

	private MarketGoodsItemState _state;

	private UIMarketGoods _goods;

	private GameObject _manager;

	public UIMarketGoods goods
	{
		get
		{
			return this._goods;
		}
		set
		{
			this._goods = value;
		}
	}

	public GameObject manager
	{
		get
		{
			return this._manager;
		}
		set
		{
			this._manager = value;
		}
	}

	private void Start()
	{
		// Each lookup needs a child with exactly this name in the row prefab; if one is missing,
		// FindChild returns null and reading .gameObject throws.
		this._nameLabel = base.gameObject.transform.FindChild("NameLabel").gameObject;
		this._describeLabel = base.gameObject.transform.FindChild("DescribeLabel").gameObject;
		this._goodsImage = base.gameObject.transform.FindChild("GoodsSprite").gameObject;
		this._buyButton = base.gameObject.transform.FindChild("BuyButton").gameObject;
		GameObject gameObject = this._buyButton.transform.FindChild("MoneyObject").gameObject;
		this._paymentSprite = gameObject.transform.FindChild("PaymentSprite").gameObject;
		this._priceLabel = gameObject.transform.FindChild("PriceLabel").gameObject;
		// Assigning with = replaces any earlier onClick handler on the button rather than adding
		// to it.
		UIEventListener.Get(this._buyButton).onClick = new UIEventListener.VoidDelegate(this.HandleEvent);
		this._bFirst = true;
		this.SetData();
	}

	public void SetData()
	{
		// Starts as Disable and becomes Active only if the balance in the goods' own currency
		// covers the price: a Coin item priced 100 with 80 coins stays Disable, and RMB goods
		// never pass either test.
		this._state = MarketGoodsItemState.Disable;
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		if (this._goods != null && userData != null)
		{
			if (this._goods.payMent == UIPayment.Coin && userData.coin >= this._goods.price)
			{
				this._state = MarketGoodsItemState.Active;
			}
			if (this._goods.payMent == UIPayment.Diamond && userData.diamond >= this._goods.price)
			{
				this._state = MarketGoodsItemState.Active;
			}
			// The held count of this item's own type, from the first listBuff entry of that type.
			foreach (UIPropsItem uIPropsItem in userData.listBuff)
			{
				if (uIPropsItem.type == (int)this._goods.type)
				{
					this._goods.haveCount = uIPropsItem.count;
					break;
				}
			}
		}
		this.Refresh();
	}

	private void Refresh()
	{
		if (this._goods != null)
		{
			this._nameLabel.GetComponent<UILabel>().text = this._goods.name;
			// The bracketed hex prefix is an NGUI colour tag applied to the description text.
			this._describeLabel.GetComponent<UILabel>().text = "[FEB729]" + this._goods.describe;
			this._priceLabel.GetComponent<UILabel>().text = this._goods.price.ToString();
			this._goodsImage.GetComponent<UISprite>().spriteName = this._goods.strSpriteIcon;
			this._goodsImage.GetComponent<UIWidget>().MakePixelPerfect();
			switch (this._goods.payMent)
			{
			case UIPayment.Coin:
				this._paymentSprite.GetComponent<UISprite>().spriteName = "icon_main_coin";
				this._paymentSprite.transform.localScale = new Vector3(1f, 1f, 0f);
				break;
			case UIPayment.Diamond:
				this._paymentSprite.GetComponent<UISprite>().spriteName = "icon_main_diamond";
				this._paymentSprite.transform.localScale = new Vector3(1f, 1f, 0f);
				break;
			// RMB goods show no payment icon; instead the price label moves to x 375 and gets a "$
			// " prefix.
			case UIPayment.RMB:
				this._paymentSprite.SetActive(false);
				this._priceLabel.transform.localPosition = new Vector3(375f, 0f, 0f);
				this._priceLabel.GetComponent<UILabel>().text = "$  " + this._goods.price.ToString();
				break;
			}
			this._paymentSprite.GetComponent<UISprite>().MakePixelPerfect();
			this._state = MarketGoodsItemState.Active;
			GameObject gameObject = base.gameObject.transform.FindChild("CountBg").gameObject;
			this._bFirst = false;
		}
	}

	private void HandleEvent(GameObject button)
	{
		// Nothing is broadcast until the owning page has set manager.
		if (button.name.Equals("BuyButton") && this.manager != null)
		{
			Messenger.Broadcast<GameObject>(FWEventType.U2U_AlertBuyGoodsPanel, base.gameObject);
		}
	}
}
