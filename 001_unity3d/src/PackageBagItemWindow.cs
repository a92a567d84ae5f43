/*
 * Shows the details of the selected bag item and offers sell, use and detail actions for it. While
 * enabled it listens for "U2U_FreshItemWindow". A null item hides and clears the panel. Any other
 * item slides or snaps the panel into place and fills it from the item config. Clicks are routed
 * by GameObject name, and the sell button's name is rewritten per item, so the same button opens
 * either the sell window or the use window.
 */
using UnityEngine;

public class PackageBagItemWindow : MonoBehaviour {

	public GameObject ItemIcon;
	public GameObject ItemNameLabel;
	public GameObject ItemCountLabel;
	public GameObject ItemDesLabel;

	public UILabel fromLabel;
	public UILabel tipsLabel;
	public UILabel sellPricelabel;
	

	
	public GameObject  SellButton;
	public GameObject  DetailButton;

	private ItemInfo _ItemCon;
	private PackageBagItem _Item;
	// Use this for initialization
	void Start () {
	 	RegisterButton();
	}
	void RegisterButton()
	{
		UIEventListener.Get(SellButton).onClick = HandleEvent;
		UIEventListener.Get(DetailButton).onClick = HandleEvent;
	}
	void HandleEvent(GameObject button)
	{
        // With no item shown there is nothing to pass to the other windows.
        if (_Item == null) return;

		switch(button.name)
		{
		case "SellButton":
				Messenger.Broadcast<PackageBagItem,ItemInfo>("U2U_OpenAlterWindow",_Item,_ItemCon);
			break;
		case "InfoButton":
				Messenger.Broadcast<ItemInfo>("U2U_OpenItemDetailWindow",_ItemCon);
			break;
		case "UseButton":
			Messenger.Broadcast<PackageBagItem,ItemInfo>("U2U_OpenItemUseWindow",_Item,_ItemCon);
			break;
		}
	}
	void OnEnable(){
		OnEventRegister();
	}
	void OnDisable(){
		EventUnRegister();
	}
	void OnEventRegister(){
		Messenger.AddListener<PackageBagItem>("U2U_FreshItemWindow",HandleEventItemRefreshWindow);
	}
	void EventUnRegister(){
		Messenger.RemoveListener<PackageBagItem>("U2U_FreshItemWindow",HandleEventItemRefreshWindow);
	}
	void HandleEventItemRefreshWindow(PackageBagItem item)
	{
		if(item == null)
		{
			_Item = null;
			// Hides by scaling to zero rather than deactivating, so OnDisable does not run and the
			// listener stays registered.
			this.transform.localScale = Vector3.zero;
			ItemIcon.GetComponent<UISprite>().spriteName = string.Empty;
			ItemNameLabel.GetComponent<UILabel>().text = string.Empty;
			ItemCountLabel.GetComponent<UILabel>().text = string.Empty;
			ItemDesLabel.GetComponent<UILabel>().text = string.Empty;
			return;
		}
		this.transform.localScale = Vector3.one;
		// The panel starts off to the left by half of (half the screen width + 310); e.g. a width
		// of 1280 gives (640 + 310) × 0.5 = 475.
		float width = ((Screen.width * 1.0f / 2.0f) + 310.0f) * 0.5f;
        this.transform.localPosition = new Vector3(-width, this.transform.position.y, this.transform.position.z);
        // Slides in only when a different item replaces one already shown and no tween is running;
        // the tween removes itself when done, so later changes can slide again.
        if (item != _Item && this.gameObject.GetComponent<TweenPosition>() == null && _Item != null)
        {
            TweenPosition tp = this.gameObject.AddComponent<TweenPosition>();
            tp.from = new Vector3(-width, this.transform.position.y, this.transform.position.z);
            tp.to = new Vector3(-177, this.transform.position.y, this.transform.position.z);
            tp.duration = 0.25f;

            tp.AddOnFinished(()=>{
                DestroyImmediate(tp);
            });
        }
        else
        {
            this.transform.localPosition = new Vector3(-177, 0, 0);
        }

		// An item id missing from the config leaves the labels and _Item as they were, though the
		// panel has already been shown and moved.
		if(ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(item.nItemId))
		{
			ItemInfo itemCon = ConfigurationManager.Instance.ItemConfig.DicItemConfig[item.nItemId];
			_ItemCon = itemCon;
			_Item = item;
			ItemIcon.GetComponent<UISprite>().spriteName = itemCon.strSpriteIcon;
			ItemNameLabel.GetComponent<UILabel>().text = itemCon.strItemName;
			ItemCountLabel.GetComponent<UILabel>().text = item.nItemCount.ToString();
			ItemDesLabel.GetComponent<UILabel>().text = itemCon.strItemDesc;

			// 获取方法
			if(itemCon.drop == "0"){
				fromLabel.transform.parent.localScale = Vector3.zero;
			}else {
				fromLabel.transform.parent.localScale = Vector3.one;
				string temp = itemCon.drop;
				// Each team-mode key found in the drop text is replaced by an underlined NGUI link
				// whose url is that mode's Entrance.
				foreach(var key in ConfigurationManager.Instance.TeamModeConfig.config){
					if(temp.Contains(key.Key)){
						temp = temp.Replace(key.Key,"[url="+key.Value.Entrance+"]"+"[u]"+key.Value.Description+"[/u][/url]");
					}
				}
				// Assigning onClick on every refresh replaces the previous handler; the link under
				// the last touch position picks which PvP panel to open.
				UIEventListener.Get(fromLabel.gameObject).onClick = (go)=>{
					if(fromLabel != null){
						string urlstr = fromLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
						if(urlstr != null){
							if(urlstr == "1")
							{
								Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_PackageToPvP,PvPPanelState.STATE_1V1);
							}else if (urlstr == "2")
							{
								Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_PackageToPvP,PvPPanelState.STATE_2V2_SHOP);
							}else if (urlstr == "3")
							{
								Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_PackageToPvP,PvPPanelState.STATE_1VN);
							}
						}
					}
				};
				fromLabel.text = temp;
			}

			// 获取使用效果描述
			tipsLabel.text = itemCon.strFunDescription;

			// 获取售价
			sellPricelabel.text = _ItemCon.SellPrice.ToString();
			if(!itemCon.bCanUse)
			{
				//可出售
				SellButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Label_Bag_Sell";
				// HandleEvent switches on this name, so renaming the button is what changes its
				// click action.
				SellButton.name = "SellButton";
				sellPricelabel.transform.parent.localScale = Vector3.one;
			}
			else 
			{
				//显示打开道具界面
				SellButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Lable_Bag_Use";
				SellButton.name = "UseButton";
				sellPricelabel.transform.parent.localScale = Vector3.zero;

			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
