/*
 * Item slot in a list: InitItem stores an item id and count, then reads the item config to set the
 * count label, icon sprite, collider, draw depth and initial toggle state. A click broadcasts the
 * item's id and then its data, so other windows can update their selection.
 */
using UnityEngine;

public class CommonItem : MonoBehaviour 
{
	//数量标签
	public GameObject CountLabel;
	//ICON精灵
	public GameObject ItemIcon; 
	public PackageBagItem ItemData = new PackageBagItem();
	
	// Use this for initialization
	void Start () 
	{
		
	}

	/// <summary>
	/// 初始化Item
	/// </summary>
	/// <param name="ItemId">Item I.</param>
	public void InitItem(int ItemId,int ItemCount,bool bEnable = true,int Depth = 1,bool Selected = false)
	{
		ItemData.nItemId = ItemId;
		ItemData.nItemCount = ItemCount;
		// The id and count are stored first in every case, but the widgets are only updated when
		// the id exists in the item config.
		if(ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(ItemId))
		{
			ItemInfo item_info = ConfigurationManager.Instance.ItemConfig.DicItemConfig[ItemData.nItemId];
			gameObject.GetComponent<BoxCollider>().enabled = bEnable;
			CountLabel.GetComponent<UILabel>().text = ItemData.nItemCount.ToString();
			ItemIcon.GetComponent<UISprite>().spriteName = item_info.strSpriteIcon;
			// A Depth of 1 is the default and leaves the prefab's depths as they are.
			if(Depth != 1)
			{
				SetItemDepth(Depth);
			}
			if(Selected)
			{
				// This only sets the toggle's initial state; passing false does not clear a value
				// set earlier.
				gameObject.GetComponent<UIToggle>().startsActive = true;
			}
		}
	}

	/// <summary>
	/// 初始化Depth
	/// </summary>
	/// <param name="Depth">Depth.</param>
	private void SetItemDepth(int Depth)
	{
		GetComponent<UISprite>().depth = Depth;
		// The count label sits above the icon, and the icon sits above the background. With Depth
		// 5 the depths are 5, 6 and 7.
		CountLabel.GetComponent<UILabel>().depth = Depth + 2;
		ItemIcon.GetComponent<UISprite>().depth = Depth + 1;
	}
	
	/// <summary>
	/// 鼠标单击Item
	/// </summary>
	void OnClick()
	{
		// The selected id is sent before the data, so listeners to the first message run before
		// the item window refreshes.
		Messenger.Broadcast<int>("U2U_CurrentSelectItem",ItemData.nItemId);
		Messenger.Broadcast<PackageBagItem>("U2U_FreshItemWindow",ItemData);
	}
}
