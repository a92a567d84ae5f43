/*
 * Shows one buff item for sale in the PvP shop. updateCell fills the name, icon, description,
 * price and currency icon from the item config. It then marks the cell as bought when the user's
 * buff list holds a positive count of that goods id. itemBought and itemCanBuy flip the same two
 * objects without checking any data.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvPShopListCell : MonoBehaviour {

    public GameObject labelName_;
    public GameObject labelDescription_;
    public GameObject buttonBuy_;
    public GameObject spriteCostType_;
    public GameObject labelPrice_;
    public GameObject spriteItemBought_;
    public GameObject spriteItem_;

    private int itemID_;


	// Use this for initialization
	void Start () {
        UIEventListener.Get(buttonBuy_).onClick = onButtonBuyClicked;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void onButtonBuyClicked(GameObject obj)
    {
        // 买了即消失，什么也不用管了
        Messenger.Broadcast<int>(FWEventType.U2U_BuyItem, itemID_);
    }

    /// <summary>
    /// 更新单元格显示
    /// </summary>
    /// <param name="item"></param>
    public void updateCell(MarketGoods item)
    {
        ItemConfig itemConfig = ConfigurationManager.Instance.GetConfigurationInfo<ItemConfig>(FWConfigurationType.ItemConfig, true);
        // Goods missing from the config return early, leaving the cell and itemID_ unchanged.
        if (itemConfig == null || itemConfig.DicItemConfig == null || !itemConfig.DicItemConfig.ContainsKey(item.nGoodsId))
            return;

        ItemInfo info = itemConfig.DicItemConfig[item.nGoodsId];

        labelName_.GetComponent<UILabel>().text = info.strItemName;
        spriteItem_.GetComponent<UISprite>().spriteName = info.strSpriteIcon;
        labelDescription_.GetComponent<UILabel>().text = info.strItemDesc;
        labelPrice_.GetComponent<UILabel>().text = item.nGoods_Price.ToString();

        // Other payment types leave the previous currency sprite in place; the RMB case uses the
        // strength icon.
        switch (item.PayMent)
        {
            case UIPayment.Coin:
                spriteCostType_.GetComponent<UISprite>().spriteName = "icon_main_coin";
                break;
            case UIPayment.Diamond:
                spriteCostType_.GetComponent<UISprite>().spriteName = "icon_main_diamond";
                break;         
            case UIPayment.RMB:
                spriteCostType_.GetComponent<UISprite>().spriteName = "icon_main_strength";
                break;
        }
        // Resizes the currency sprite to the native size of the newly chosen image.
        spriteCostType_.GetComponent<UISprite>().MakePixelPerfect();

        bool isBought = false;
        List<UIPropsItem>  list_props = FWUserManager.GetInstance().GetUserData().listBuff;
        // Any single entry with this goods id and a count above zero counts as bought; e.g. type
        // 12 with count 2 hides the buy button.
        for (int i = 0; i < list_props.Count; i++)
        {
            if (list_props[i].type == item.nGoodsId && list_props[i].count > 0)
            {
                isBought = true;
                break;
            }
        }
        NGUITools.SetActive(spriteItemBought_, isBought);
        NGUITools.SetActive(buttonBuy_, !isBought);
        // Stored last for the buy click; until an updateCell call succeeds, the click broadcasts
        // 0.
        itemID_ = item.nGoodsId;
    }

    public void itemBought()
    {
        NGUITools.SetActive(spriteItemBought_, true);
        NGUITools.SetActive(buttonBuy_, false);
    }

    public void itemCanBuy()
    {
        NGUITools.SetActive(spriteItemBought_, false);
        NGUITools.SetActive(buttonBuy_, true);
    }
}
