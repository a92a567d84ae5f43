/*
 * One row of the power purchase list. init fills the name, icon and price from the item
 * configuration. The buy button broadcasts the cell's own GameObject together with the goods id
 * and price, so the panel can find the row and confirm the purchase.
 */
using UnityEngine;

public class PowerPurchaseCell : MonoBehaviour {

	/// <summary>
	/// Position in the panel's cell list, assigned by the panel right after init.
	/// </summary>
	public int index{ set; get; }

	public GameObject labelName_;
	public GameObject labelDescription_;
	public GameObject spriteAvatar_;
	public GameObject labelPrice_;
	public GameObject buttonBuy_;

	private MarketGoods item_;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(buttonBuy_).onClick = onButtonBuyClicked;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(MarketGoods item){
		ItemConfig itemConfig = ConfigurationManager.Instance.GetConfigurationInfo< ItemConfig >(FWConfigurationType.ItemConfig);
		ItemInfo itemInfo = itemConfig.DicItemConfig[item.nGoodsId];

		item_ = item;
		labelName_.GetComponent<UILabel>().text = itemInfo.strItemName;
		spriteAvatar_.GetComponent<UISprite>().spriteName = itemInfo.strSpriteIcon;
		labelPrice_.GetComponent<UILabel>().text = item.nGoods_Price.ToString();
	}

	public void onButtonBuyClicked(GameObject obj){
		Messenger.Broadcast<GameObject, int, int>(FWEventType.U2U_PowerPurchaseCellButtonClicked, this.gameObject, item_.nGoodsId, item_.nGoods_Price);
	}
}
