using UnityEngine;

/// <summary>
/// Food slot whose look depends on state_. Clicks and presses are forwarded to itemDelegate when
/// one is set.
/// </summary>
public class FoodItem : MonoBehaviour
{
	private GameObject itemButton_;

	public enum State
	{
		/// <summary>
		/// STATE_DIGEST dims the slot. STATE_SPRITE_FEED also shows the feed overlay.
		/// </summary>
		STATE_NONE = 0,
		STATE_SPRITE = 1,
		STATE_SPRITE_FEED = 2,
		STATE_DIGEST = 3
	}
	/// <summary>
	/// 物件监听
	/// </summary>
	public interface IItemCallback
	{
		void itemClickedCallback(GameObject obj);
		void itemPressCallBack(GameObject obj, bool state);
	}
	
	private State state_;
	private int num_;
	private PackageBagItem itemData_;
	public IItemCallback itemDelegate;

	/// <summary>
	/// 物件播放动画
	/// </summary>
	/// <param name="callback">动画结束后回调 可为null.</param>
	public void playButtonAnimation(Callback callback = null)
	{
		GameObject _item = gameObject;
		// Requires a child named "ItemFeed" with an ItemFeed component, otherwise this throws.
		GameObject _itemFeed = _item.transform.FindChild("ItemFeed").gameObject;
		
		_itemFeed.GetComponent<ItemFeed>().playAnimation(callback);
	}

	/// <summary>
	/// 获取当前物件的状态
	/// </summary>
	/// <returns>The current state.</returns>
	public State getCurrentState()
	{
		return state_;
	}

	/// <summary>
	/// 初始化当前物件的状态
	/// </summary>
	/// <param name="state">State.</param>
	public void setCurrentState(State state)
	{
		// This only stores the state. Call updateData afterwards to refresh the visuals.
		state_ = state;
	}

	/// <summary>
	/// 赋予物件Icon同时给予ID 供显示使用
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	/// <param name="itemID">Item I.</param>
	public void showItemSprite(bool isShow, int itemID = -1)
	{
		// Requires a child named "ItemSprite". itemID is only used when isShow is true.
		GameObject _sprite = transform.FindChild("ItemSprite").gameObject;
		if (isShow)
		{
			_sprite.GetComponent<UISprite>().spriteName = UITools.getGoodsIconSpriteName(itemID);
			_sprite.SetActive(true);
		}
		else
		{
			_sprite.SetActive(false);
		}
	}

	/// <summary>
	/// 切换物件Icon的启用状态
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void showItemFeedSprite(bool isShow)
	{
		GameObject _spriteFeed = transform.FindChild("ItemFeed").gameObject;
		_spriteFeed.SetActive(isShow);
	}

	/// <summary>
	/// 获取物件数据
	/// </summary>
	/// <returns>The data.</returns>
	public PackageBagItem getData()
	{
		return itemData_;
	}

	/// <summary>
	/// 设置物件数据
	/// </summary>
	/// <param name="itemData">Item data.</param>
	public void setData(PackageBagItem itemData)
	{
		// Unlike updateData, this does not redraw.
		itemData_ = itemData;
	}

	/// <summary>
	/// 随时改变物件数据
	/// </summary>
	/// <param name="itemData">Item data.</param>
	public void updateData(PackageBagItem itemData)
	{
		itemData_ = itemData;
		// Digesting takes priority over the data: the slot is dimmed to 0.3 alpha and both sprites
		// are hidden even if an item is set.
		if (state_ == State.STATE_DIGEST)
		{
			GetComponent<UIWidget>().alpha = 0.3f;
			showItemSprite(false, -1);
			showItemFeedSprite(false);
		}
		else
		{
			GetComponent<UIWidget>().alpha = 1.0f;
			// A null item clears the slot at full alpha.
			if (itemData_ == null)
			{
				showItemSprite(false, -1);
				showItemFeedSprite(false);
			}
			else
			{
				showItemSprite(true, itemData.nItemId);
				if (state_ == State.STATE_SPRITE_FEED)
				{
					showItemFeedSprite(true);
				}
				else
				{
					showItemFeedSprite(false);
				}
			}
		}
	}

	/// <summary>
	/// 监听物件按键
	/// </summary>
	void Start()
	{
		registerClickEvent();
	}

	void Update()
	{
		
	}

	/// <summary>
	/// 注册物件点击事件
	/// </summary>
	private void registerClickEvent()
	{
		if (null == itemButton_)
		{
			// The listener defaults to this object. Start calls this method, so assigning onClick
			// replaces any earlier handler.
			itemButton_ = gameObject;
		}
		UIEventListener.Get(itemButton_).onClick = itemButtonClicked;
		UIEventListener.Get(itemButton_).onPress = OnItemPress;
	}

	/// <summary>
	/// 选中到点击物件时候回调
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="isPress">If set to <c>true</c> is press.</param>
	private void OnItemPress(GameObject go, bool isPress)
	{
		if (itemDelegate != null)
		{
			itemDelegate.itemPressCallBack(go, isPress);
		}
	}

	/// <summary>
	/// 物件点击回调
	/// </summary>
	/// <param name="obj">Object.</param>
	private void itemButtonClicked(GameObject obj)
	{
		if (itemDelegate != null)
		{
			// Always passes this slot, not the clicked object, which is what the press callback
			// receives.
			itemDelegate.itemClickedCallback(gameObject);
		}
	}
}
