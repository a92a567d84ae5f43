/*
 * A bag slot that shows a PackageBagItem's icon and count and reports clicks and presses to an
 * IItemCallback. updateData binds an item, or hides the icon when given null. The getters read the
 * bound item and return 0 when none is bound. The state value is only stored for callers and does
 * not change what is shown.
 */
using UnityEngine;

public class ItemWithNum : MonoBehaviour {
	public interface IItemCallback
	{
		void itemClickedCallback(GameObject obj);
        void ItemPressCallBack(GameObject obj, bool state);
	}
	
	public enum State
	{
		STATE_NONE                 = 0,
		STATE_SPRITE             = 1, 
	}
	
	
	public IItemCallback itemDelegate;

	private GameObject itemButton_;
	private PackageBagItem itemData_;
	private State state_;

	public void updateData(PackageBagItem itemData)
	{
		itemData_ = itemData;
		if(itemData_ == null)
		{
			showItemSprite(false, -1);
		}
		else
		{	            
			updateNumView(itemData_.nItemCount);
            showItemSprite(true, itemData.nItemId);
        }
	}

	
	public State getCurrentState()
	{
		return state_;
	}
	
	public void setCurrentState(State state)
	{
		state_ = state;
	}

	public int getNum(){
		int ret = 0;
		if(itemData_!=null)
		{
			ret = itemData_.nItemCount;
		}
		return ret;
	}

    public void decreaseNum()
    {
        if (itemData_ != null)
        {
            // Changes the bound item's count in place; the number label keeps showing the old
            // count until updateData runs again.
            itemData_.nItemCount--;
        }
    }
	
	public int getItemID()
	{
		int ret = 0;
		if(itemData_!=null)
		{
			ret = itemData_.nItemId;
		}
		return ret;
	}
	
	private void showItemSprite (bool isShow, int itemID = -1)
	{
		GameObject itemSpriteObj = transform.FindChild("ItemSprite").gameObject;
		if(isShow)
		{
			itemSpriteObj.GetComponent<UISprite>().spriteName = UITools.getGoodsIconSpriteName(itemID);
			itemSpriteObj.SetActive(true);
		}
		else
		{
			itemSpriteObj.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		registerClickEvent();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void registerClickEvent()
	{
		if (null == itemButton_)
		{
			// With no separate button assigned, the slot's own object receives the clicks.
			itemButton_ = gameObject;
		}
		UIEventListener.Get(itemButton_).onClick = itemButtonClicked;
        UIEventListener.Get(itemButton_).onPress = OnItemPress;
	}

    private void OnItemPress(GameObject go, bool isPress)
    {
        if (itemDelegate != null)
        {
            itemDelegate.ItemPressCallBack(go, isPress);
        }
    }

	private void itemButtonClicked(GameObject obj)
	{
		if (itemDelegate != null)
		{
			// Passes the slot's own object; since itemButton_ is always that object, this matches
			// the clicked object.
			itemDelegate.itemClickedCallback(gameObject);
		}
	}
	
	private void updateNumView(int num)
	{
		GameObject numLabel = transform.FindChild("ItemSprite/NumBkgSprite/NumLabel").gameObject;
		numLabel.GetComponent<UILabel>().text = num.ToString();
	}
}
