/*
 * Runs the inventory page. On Start it asks for bag data over Messenger, and the G2U_RespondBag
 * reply caches the server lists per category before ShowPackageBag rebuilds the grid. A rebuild
 * first lays out empty numbered slots, locked beyond the player's bag size. It then splits
 * oversized stacks, orders items by quality from 5 down to 1, and puts one CommonItem into each
 * slot in turn. Tab buttons only change _CurrentItemBag and redraw from the cached lists, while
 * use and sell replies show tips. Popup windows open and close through string-named messages that
 * are registered in OnEnable and removed in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PackagePage : UIPageBase
{
	public GameObject closeButton;
	public GameObject ItemPanelGrid;
	public GameObject MaterailButton;
	public GameObject ConsumablesButton;
	public GameObject SpecialButton;


	/// <summary>
	/// Popup instances are created on first open and reused until the matching Remove handler
	/// destroys them and clears the field.
	/// </summary>
	private GameObject _PackageAlterWindow;
	private GameObject _PackageItemUseWindow;
	private GameObject _PackageItemDetailWindow;
	private GameObject _PackageItemSellWindow2;


	/// <summary>
	/// Selects which cached list ShowPackageBag displays; SwitchPackageBag changes it and redraws.
	/// </summary>
	public FWItemType _CurrentItemBag;
	List<PackageBagItem> _MaterialBag;
	List<PackageBagItem> _ConsumablesBag;
	List<PackageBagItem> _SpecialBag;

	private List<PackageBagItem> _petFoodBagList;
	/// <summary>
	/// Item id reported by the U2U_CurrentSelectItem message; ShowPackageBag uses it to keep that
	/// item highlighted across rebuilds.
	/// </summary>
	private int _CurrentSelectItem;
	/// <summary>
	/// Set in ShowPackageBag when the selected id is still found in the current bag;
	/// InitPackageByItem then highlights that id instead of the first item.
	/// </summary>
	bool isTrue = false;
	public GameObject BagItemWindow;


	void SetCurrentSelectItem(int itemId)
	{
		_CurrentSelectItem = itemId;
	}

	//使用物品的返回消息
	void HandleRespondBagUseEvent(NetWorkHttpError error)
	{
		Debug.Log(error.nCode + error.strMsg);

		// Code 0 means success: show the server message and ask for a fresh balance. A TX error
		// code shows the nested txError message whatever errCode it carries, and any other code is
		// shown by number.
		if (error.nCode == 0)
		{
			TipsLayer.showTips(error.strMsg, this.gameObject);	

			Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
		}
		else if (TXHttpNetworkErrorCode.Err_TX == error.nCode)
		{
			//余额不足
			if(TXHttpNetworkErrorCode.Err_Lack_Of_Balance == error.txError.errCode)
			{
				TipsLayer.showError(error.txError.msg, this.gameObject);	
			}
			else if(TXHttpNetworkErrorCode.Err_Default != error.txError.errCode)
			{
				TipsLayer.showError(error.txError.msg,this.gameObject);
			}
			else
			{
				TipsLayer.showError(error.txError.msg,this.gameObject);
			}
		}
		else
		{
			TipsLayer.showError(error.nCode, this.gameObject);		
		}
	}

	//出售物品的返回消息

	void HandleRespondBagSellEvent(NetWorkHttpError error)
	{
		Debug.Log( error.nCode + error.strMsg);

		if (error.nCode == 0)
		{
			TipsLayer.showTips("出售成功", this.gameObject);	

			Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
		}
		else
		{
			TipsLayer.showError(error.nCode, this.gameObject);		
		}
		
		// The bag is re-requested whether or not the sale succeeded, so the grid reloads from the
		// server after every sell reply.
		this.RequstPackageData ();

	}

	void HandleEventRespondBag(UIPackageBag packageBag)
	{
		CallLaterMono.instance.delayCall(() => { }, 0.1f);
		if (packageBag != null)
		{
			PackageAndBuildData.GetInstance().PackageData = packageBag;
			
			// Lists are created on the first reply and emptied on later ones. Each server list
			// then replaces the cache only when it is non-empty, except pet food, which is taken
			// whenever it is not null, even if empty.
			if (_SpecialBag == null)
			{
				_SpecialBag = new List<PackageBagItem>();
			}
			if (_MaterialBag == null)
			{
				_MaterialBag = new List<PackageBagItem>();
			}
			if (_ConsumablesBag == null)
			{
				_ConsumablesBag = new List<PackageBagItem>();
			}
			if(_petFoodBagList == null)
			{
				_petFoodBagList = new List<PackageBagItem>();
			}


			_SpecialBag.Clear();
			_MaterialBag.Clear();
			_ConsumablesBag.Clear();
			_petFoodBagList.Clear();


			if (packageBag.MaterialBag != null && packageBag.MaterialBag.Count > 0)
			{

				_MaterialBag = packageBag.MaterialBag;

			}
			if (packageBag.ConsumablesBag != null && packageBag.ConsumablesBag.Count > 0)
			{

				_ConsumablesBag = packageBag.ConsumablesBag;

			}
			if (packageBag.SpecialBag != null && packageBag.SpecialBag.Count > 0)
			{

				_SpecialBag = packageBag.SpecialBag;

			}

			if(packageBag.PetFoodsBag != null)
			{
				_petFoodBagList = packageBag.PetFoodsBag;
			}
		}

		// Runs even when packageBag is null, redrawing from whatever lists are already cached.
		ShowPackageBag();
		// The coroutine is started by its name string, so renaming PlayPackageUnlockAnimation
		// stops it from running.
		StartCoroutine("PlayPackageUnlockAnimation");
	}



	void OpenItemUseWindow(PackageBagItem item, ItemInfo itemCon)
	{ 
		
		if (_PackageItemUseWindow == null)
		{
			_PackageItemUseWindow = Instantiate(Resources.Load("UI/Main/PackageItemUseWindow"))as GameObject;

		}
		// Parent, unit scale and zero position are reapplied on every open, so a reused instance
		// lands where a new one would.
		_PackageItemUseWindow.transform.parent = this.transform;

		_PackageItemUseWindow.transform.localScale = new Vector3(1, 1, 1);
		
		_PackageItemUseWindow.transform.localPosition = new Vector3(0, 0, 0);
		
		_PackageItemUseWindow.GetComponent<PackageItemUseWindow>().InitAlterWindow(item, itemCon);
		
		PackageAndBuildData.AddTweenScale(_PackageItemUseWindow);
		
	}

	void OpenAlterWindow(PackageBagItem item, ItemInfo itemCon)
	{ 

		if (_PackageAlterWindow == null)
		{
			// The alter window is built from the PackageItemSellWindow2 prefab and driven through
			// its PackageAlterWindow component.
			_PackageAlterWindow = Instantiate(Resources.Load("UI/Main/PackageItemSellWindow2"))as GameObject;
			
		}
		_PackageAlterWindow.transform.parent = this.transform;

		_PackageAlterWindow.transform.localScale = new Vector3(1, 1, 1);
		
		_PackageAlterWindow.transform.localPosition = new Vector3(0, 0, 0);
		
		_PackageAlterWindow.GetComponent<PackageAlterWindow>().InitAlterWindow(item, itemCon);
		
		PackageAndBuildData.AddTweenScale(_PackageAlterWindow);
		
	}
	
	void OpenItemDetailWindow(ItemInfo itemCon)
	{ 


		if (_PackageItemDetailWindow == null)
		{
			_PackageItemDetailWindow = Instantiate(Resources.Load("UI/Main/PackageItemDetailWindow"))as GameObject;
			
		}		
		_PackageItemDetailWindow.transform.parent = this.transform;

		_PackageItemDetailWindow.transform.localScale = new Vector3(1, 1, 1);
		
		_PackageItemDetailWindow.transform.localPosition = new Vector3(0, 0, 0);
		
		_PackageItemDetailWindow.GetComponent<PackageItemDetailWindow>().InitItemDetail(itemCon);
		
		PackageAndBuildData.AddTweenScale(_PackageItemDetailWindow);
		
	}


	void RemoveAlterWindow()
	{
		
		if (_PackageAlterWindow != null)
		{
			// Clearing the field after Destroy makes the next open instantiate a fresh prefab
			// rather than reuse the destroyed object.
			Destroy(_PackageAlterWindow);
			
			_PackageAlterWindow = null;

		}
		
	}

	
	void RemoveItemUseWindow()
	{
		
		if (_PackageItemUseWindow != null)
		{
			Destroy(_PackageItemUseWindow);
			
			_PackageItemUseWindow = null;

		}
		
	}

	void RemoveItemDetailWindow()
	{
		
		if (_PackageItemDetailWindow != null)
		{
			Destroy(_PackageItemDetailWindow);
			
			_PackageItemDetailWindow = null;

		}
		
	}

	


	/// <summary>
	/// Dispatches on the clicked object's name, so scene object names must match these strings
	/// exactly. The special tab shows the pet food list, not the special list.
	/// </summary>
	void HandleEvent (GameObject eventObj)
	{
		string tag = eventObj.name;

		switch (tag)
		{
			case "CloseButton":
				Messenger.Broadcast(FWEventType.U2U_RemovePackagePage);
				break;
			case "SpecialButton":
				this.SwitchPackageBag(FWItemType.petFood);

				break;
			case "ConsumablesButton":
				this.SwitchPackageBag(FWItemType.consumables);
				break;
			case "MaterialButton":
				this.SwitchPackageBag(FWItemType.material);

				break;
		}
	}
	void RegisterButton()
	{

		UIEventListener.Get(this.closeButton).onClick = HandleEvent;
		UIEventListener.Get(this.SpecialButton).onClick = HandleEvent;
		UIEventListener.Get(this.ConsumablesButton).onClick = HandleEvent;
		UIEventListener.Get(this.MaterailButton).onClick = HandleEvent;


	}
	
//初始化时候开启
	void RequstPackageData(){
		Messenger.Broadcast(FWEventType.U2G_RequestBag);
	}
	
	
	void SwitchPackageBag(FWItemType itemType)
	{
		this._CurrentItemBag = itemType;
		this.ShowPackageBag();
		
	}

	void ClearList()
	{
		// Finds every icon tagged by InitPackageByItem, anywhere in the scene, so none survives
		// into the rebuilt grid.
		GameObject[] list = GameObject.FindGameObjectsWithTag("UI_ItemPageItem");
		for (int i = 0, imax = list.Length; i < imax; i ++)
		{
			Destroy(list[i]);
			list[i].SetActive(false);
			list[i] = null;
		}
	}

	/// <summary>
	/// Slots must be created before items are placed, because InitPackageByItem finds each item's
	/// slot by name.
	/// </summary>
	void ShowPackageBag()
	{
		List<PackageBagItem> fiveBag = new List<PackageBagItem>();
		List<PackageBagItem> fourBag = new List<PackageBagItem>();
		List<PackageBagItem> threeBag = new List<PackageBagItem>();
		List<PackageBagItem> twoBag = new List<PackageBagItem>();
		List<PackageBagItem> oneBag = new List<PackageBagItem>();
		List<PackageBagItem> _bag = new List<PackageBagItem>();
		
		// An item type not listed here leaves _bag as the empty list created above.
		switch(this._CurrentItemBag)
		{
			case FWItemType.special:
				_bag = _SpecialBag;
				break;
			case FWItemType.material:
				_bag = _MaterialBag;
				break;
			case FWItemType.consumables:
				_bag = _ConsumablesBag;
				break;
			case FWItemType.petFood:
				_bag = _petFoodBagList;
			break;
		}

		this.ClearList();
		//重组背包数据

		if(_bag != null && _bag.Count > 0)
		{
			List<PackageBagItem> bagList = new List<PackageBagItem>(); 

			// Entries with a count below 1 are dropped. A count above MAX_BAG_PlIE_COUNT is split
			// into full stacks plus a remainder; with a cap of 99, for instance, 250 becomes 99,
			// 99 and 52. Split stacks are new objects carrying only id and count, while unsplit
			// items keep the original object.
			foreach (PackageBagItem item in _bag.Where(t => t.nItemCount >= 1))
			{
                if (item.nItemCount > PackageAndBuildData.MAX_BAG_PlIE_COUNT)
                {
                    //堆叠超过上限的时候分个数
                    int num = item.nItemCount / PackageAndBuildData.MAX_BAG_PlIE_COUNT;
                    int num2 = item.nItemCount % PackageAndBuildData.MAX_BAG_PlIE_COUNT;

                    for (int j = 0; j < num; j++)
                    {
                        PackageBagItem packageBagItem = new PackageBagItem()
                        {
                            nItemCount = PackageAndBuildData.MAX_BAG_PlIE_COUNT,
                            nItemId = item.nItemId
                        };
                        bagList.Add(packageBagItem);

                    }
                    if (num2 != 0)
                    {
                        PackageBagItem packageBagItem = new PackageBagItem();
                        packageBagItem.nItemCount = num2;
                        packageBagItem.nItemId = item.nItemId;
                        bagList.Add(packageBagItem);
                    }
                }
                else
                {
                    bagList.Add(item);
                }

			}
			_bag = null;
			
			_bag = bagList;
		}



		if (_bag != null)
		{
			// Slots are sized from the count after splitting, including items that the config
			// check below keeps out of the grid.
			this.InitPackageBaseitems(_bag.Count);
			
			if (_bag.Count > 0)
			{
				int i = 0;
				int spriteIndex = 0;
				
				

				//进行品质分类

				foreach (PackageBagItem item in _bag)
				{
					// Items with no entry in the item config, or with a quality outside 1 to 5,
					// are not placed in any slot.
					if (ConfigurationManager.Instance.ItemConfig.DicItemConfig.ContainsKey(item.nItemId))
					{
						ItemInfo itemCon = ConfigurationManager.Instance.ItemConfig.DicItemConfig[item.nItemId];
						
						if (itemCon.nItemQuality == 5)
						{
							
							fiveBag.Add(item);
							
						}
						
						if (itemCon.nItemQuality == 4)
						{
							
							fourBag.Add(item);	
							
						}
						
						if (itemCon.nItemQuality == 3)
						{
							
							threeBag.Add(item);	
							
						}
						
						if (itemCon.nItemQuality == 2)
						{
							
							twoBag.Add(item);
							
						}
						
						if (itemCon.nItemQuality == 1)
						{
							
							oneBag.Add(item);
							
						}
						
						
					}
				}

				// Each quality group is ordered by PackageBagItem's own comparison, and the groups
				// are then laid out from quality 5 down to 1.
				oneBag.Sort();
				twoBag.Sort();
				threeBag.Sort();
				fourBag.Sort();
				fiveBag.Sort();

				var result =  PackageAndBuildData.GetInstance().FindBagItemByID(_CurrentItemBag, _CurrentSelectItem);
				// isTrue must be set before the placement loops, since InitPackageByItem reads it
				// for every item.
				isTrue = result != null;
				// i and spriteIndex advance together from 1, so the n-th placed item goes into the
				// slot named n.
				foreach (PackageBagItem item in fiveBag)
				{					
					InitPackageByItem(++i, ++spriteIndex, item);					
				}
				
				foreach (PackageBagItem item in fourBag)
				{					
					InitPackageByItem(++i, ++spriteIndex, item);
					
				}
				
				foreach (PackageBagItem item in threeBag)
				{
					InitPackageByItem(++i, ++spriteIndex, item);
					
				}
				
				foreach (PackageBagItem item in twoBag)
				{					
					InitPackageByItem(++i, ++spriteIndex, item);
					
				}
				
				foreach (PackageBagItem item in oneBag)
				{
					InitPackageByItem(++i, ++spriteIndex, item);
					
				}
				
			}
			else
			{
				PackageBagItem packageItem = null;
				
				// An empty bag still broadcasts a null item so the item detail window is refreshed
				// with nothing.
				Messenger.Broadcast("U2U_FreshItemWindow",packageItem);
			}
		}

		
		// Reached on every rebuild: removes the waiting layer shown in Start and restores the
		// panel alpha that Start set to 0. The scale tween is added only once.
		Messenger.Broadcast(FWEventType.G2U_RemoveWaitingLayer);
		this.gameObject.GetComponent<UIPanel>().alpha = 1;

		if(this.gameObject.GetComponent<TweenScale>() == null)
		{
			PackageAndBuildData.AddTweenScale(this.gameObject,delegate(){
			});	
		}
	}
	
	
	/// <summary>
	/// Rebuilds the empty slot grid. It creates the larger of MAX_BAG_SIZE and showCount slots, and
	/// a slot is unlocked when its number is at most the larger of the player's bag size and
	/// showCount.
	/// </summary>
	void InitPackageBaseitems(int showCount)
	{
		
		// DestroyImmediate removes old slots and their contents at once, so the FindChild lookups
		// by slot name later in this rebuild cannot hit an old slot; the object named UIGrid is
		// kept.
		UIDragScrollView[] list = this.ItemPanelGrid.GetComponentsInChildren<UIDragScrollView>();
		foreach (UIDragScrollView item in list)
		{
			if (item.gameObject != null)
			{
				if (item.name != "UIGrid")
				{
					DestroyImmediate(item.gameObject);
				}
			}
		}
		
		int bagSize = FWUserManager.GetInstance().SelfData.bagSize > showCount
			? FWUserManager.GetInstance().SelfData.bagSize
			: showCount;

		int maxCount = PackageAndBuildData.MAX_BAG_SIZE > showCount
			? PackageAndBuildData.MAX_BAG_SIZE
			: showCount;

		for (int i = 1; i <= maxCount; ++i)
		{
			GameObject item = Instantiate(Resources.Load("UI/Main/PackageBaseItem")) as GameObject;

			item.transform.parent = this.ItemPanelGrid.transform;
			
			item.transform.localPosition = Vector3.zero;

			item.transform.localScale = Vector3.one;

			// Names are zero-padded to two digits (1 becomes "01"), matching the lookup in
			// InitPackageByItem and the numeric sort below.
			item.name = i.ToString("D2");
			if (i <= bagSize)
			{
				item.transform.FindChild ("lock").gameObject.SetActive(false);
			}
			GameObject show = item.transform.FindChild("lock/show").gameObject;
            GameObject progress = item.transform.FindChild("lock/Progress").gameObject;
            // fight becomes the next multiple of 150 above the current value: 320 gives 2*150+150
            // = 450, 300 gives 450, and anything below 150 gives 150.
            float fight = 0;
            int addFight = 150;
            if (PackageAndBuildData.GetInstance().CalcFight() >= 150)
            {
                fight = PackageAndBuildData.GetInstance().CalcFight() % 150 == 0 ? PackageAndBuildData.GetInstance().CalcFight() + addFight : (PackageAndBuildData.GetInstance().CalcFight() / 150) * 150 + addFight;
            }
            else
            {
                fight = 150;
            }
			// Only the first locked slot, and only when every item fits in the unlocked slots,
			// shows that target and the progress within the current band of 150; 320 gives 20/150,
			// about 0.13. All other slots hide both widgets.
			if (i == (bagSize + 1) && showCount <= FWUserManager.GetInstance().SelfData.bagSize)
			{
				show.transform.FindChild("countLabel").GetComponent<UILabel>().text = "战力：" + fight;
                progress.GetComponent<UISlider>().value = PackageAndBuildData.GetInstance().CalcFight() < 150 ? (PackageAndBuildData.GetInstance().CalcFight() * 1f / 150) : (PackageAndBuildData.GetInstance().CalcFight() % 150) * 1f / 150;
                // A click adds an instant fade-in and a 0.7 s fade-out that starts 3 s later. Each
                // tween destroys itself when done, and the null check ignores clicks while one is
                // still attached.
                UIEventListener.Get(item.gameObject).onClick = (GameObject go) =>
                {
                    if (show.GetComponent<TweenAlpha>() == null)
                    {
                        TweenAlpha ta = show.gameObject.AddComponent<TweenAlpha>();
                        ta.duration = 0;
                        ta.from = 0;
                        ta.to = 1f;
                        ta.style = UITweener.Style.Once;
                        ta.AddOnFinished(delegate()
                            {
                                DestroyImmediate(ta);
                            });
                        TweenAlpha ta1 = show.gameObject.AddComponent<TweenAlpha>();

                        ta1.duration = 0.7f;
                        ta1.from = 1f;
                        ta1.to = 0f;
                        ta1.delay = ta.duration + 3;
                        ta1.style = UITweener.Style.Once;
                        ta1.AddOnFinished(delegate()
                            {
                                DestroyImmediate(ta1);
                            });

                    }
				};
			}
			else
			{
				show.gameObject.SetActive(false);
                progress.gameObject.SetActive(false);
			}
		}
		
		
		UIGrid itemsGrid = this.ItemPanelGrid.GetComponent<UIGrid>();
		
		itemsGrid.sorting = UIGrid.Sorting.Custom;
		// Slots are sorted by parsed numeric name rather than by string, so "100" follows "99".
		itemsGrid.onCustomSort = (Transform a, Transform b) =>
		{
			return PVETools.TryParseInt(a.name).CompareTo(PVETools.TryParseInt(b.name));
		};
		itemsGrid.Reposition();
	}

	/// <summary>
	/// Puts one item icon into the slot numbered spriteIndex and skips placement if the slot or
	/// prefab is missing. The highlighted icon is the selected id when isTrue, otherwise the first
	/// item, and that item is broadcast to refresh the detail window.
	/// </summary>
	void InitPackageByItem(int nItemIndex, int spriteIndex, PackageBagItem item)
	{
		if (item == null)
		{
			return;
		}
		
		
		GameObject itemObj = Instantiate(Resources.Load("UI/main/CommonItem")) as GameObject;
		
		
		
		// The zero padding mirrors the D2 slot names, so 7 looks up "07".
		Transform itemIndex = spriteIndex < 10 ?
			this.ItemPanelGrid.transform.FindChild("0" + spriteIndex) :
				this.ItemPanelGrid.transform.FindChild("" + spriteIndex);
		
		if (itemObj != null && itemIndex != null)
		{
			itemObj.name = "item" + nItemIndex;
			
			itemObj.transform.parent = itemIndex.transform;
			
			itemObj.transform.localPosition = new Vector3(0, 0, 0);
			
			itemObj.transform.localScale = new Vector3(1, 1, 1);
			
			// The tag lets ClearList find and destroy this icon on the next rebuild.
			itemObj.tag = "UI_ItemPageItem";
			if(isTrue)
			{
				if(item.nItemId == _CurrentSelectItem)
				{
					Messenger.Broadcast("U2U_FreshItemWindow",item);
					itemObj.GetComponent<CommonItem>().InitItem(item.nItemId, item.nItemCount, true, 1 , true);
				}
				else
				{
					itemObj.GetComponent<CommonItem>().InitItem(item.nItemId, item.nItemCount, true, 1 , false);
				}
			}
			else 
			{
				if(nItemIndex == 1)
				{
					Messenger.Broadcast("U2U_FreshItemWindow",item);
					itemObj.GetComponent<CommonItem>().InitItem(item.nItemId, item.nItemCount, true, 1 , true);
				}				
				else
				{
					itemObj.GetComponent<CommonItem>().InitItem(item.nItemId, item.nItemCount, true, 1 , false);
				}
			}
			
			// UIDragScrollView lets the scroll view drag through the icon, and it also makes
			// InitPackageBaseitems destroy the icon with its slot.
			itemObj.AddComponent<UIDragScrollView>();
		}
		this.ItemPanelGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Plays only when the bag has grown past the size stored in PlayerPrefs (20 when absent). The
	/// new size is saved first, so each growth animates once.
	/// </summary>
	IEnumerator PlayPackageUnlockAnimation()
	{
		if (ItemPanelGrid != null)
		{
			UIScrollView scrollView = ItemPanelGrid.transform.parent.GetComponent<UIScrollView>();
			
			UIDragScrollView[] tfs = ItemPanelGrid.GetComponentsInChildren<UIDragScrollView>();
			int prePackageSize = PlayerPrefs.GetInt("PreSetPackageSize", 20);

            if (FWUserManager.GetInstance().SelfData.bagSize > prePackageSize)
            {
                PlayerPrefs.SetInt("PreSetPackageSize", FWUserManager.GetInstance().SelfData.bagSize);

				// Scrolls past the first three rows at 80 units per row, treating 4 slots as a
				// row: a bag of 24 moves (6-3)*80 = 240.
				float moveY= (FWUserManager.GetInstance().SelfData.bagSize / 4 - 3) * 80f;
				
				scrollView.MoveRelative(new Vector3(0, moveY));
                foreach (UIDragScrollView item in tfs)
                {
                    // Only slots numbered after the old size, up to the new size, get the unlock
                    // effect, which is destroyed after 3 s.
                    if (item.gameObject != null
                        && item.name != "UIGrid"
                        && PVETools.TryParseInt(item.name) > prePackageSize
                        && PVETools.TryParseInt(item.name) <= FWUserManager.GetInstance().SelfData.bagSize)
                    {
                        GameObject fx = Instantiate(Resources.Load("UI/FX/packageUnlockAn")) as GameObject;
                        if (fx != null)
                        {
                            fx.transform.parent = item.transform;
                            fx.transform.localScale = Vector3.one;
                            fx.transform.localPosition = Vector3.zero;
                            Destroy(fx, 3f);
                        }
                    }
                }

                yield return new WaitForSeconds(0.5f);

				// After half a second every collider in the scene is disabled for one second while
				// the effect plays, then re-enabled from the same captured array.
				Transform[] allWidget = FindObjectsOfType<Transform>();
				foreach (Transform widget in allWidget)
				{
					if(widget != null && widget.collider != null)
					{
						widget.collider.enabled = false;
					}
				}			

				yield return new WaitForSeconds(1);

				foreach (Transform widget in allWidget)
				{
					if(widget != null && widget.collider != null)
					{
						widget.collider.enabled = true;
					}
				}		
		
			}			
		}		
	}
	
	/// <summary>
	/// Listeners are already registered, because Unity runs OnEnable before Start, so the bag reply
	/// is not missed. The panel stays transparent until ShowPackageBag sets alpha back to 1.
	/// </summary>
	void Start () 
	{
		RegisterButton();
		this.RequstPackageData();
		
		this.gameObject.GetComponent<UIPanel>().alpha = 0;
		
		Messenger.Broadcast(FWEventType.G2U_ShowWaitingLayer);
		Messenger.Broadcast(FWEventType.U2G_RequestBuild);

	}

	void Awake()
	{
		// A child named CloseButton, if present, replaces the inspector-assigned closeButton
		// before Start registers its click.
		Transform closeButtonTransform = this.transform.FindChild("CloseButton");
		if (closeButtonTransform != null)
		{
			this.closeButton = closeButtonTransform.gameObject;
			
		}
	}
	
	void OnEnable()
	{

		this.OnEventRegister();

	}
	void OnDisable()
	{
		
		this.EventUnRegister();
		
	}

	void OnEventRegister ()
	{
		// Each listener here must be removed in EventUnRegister with the same event and type
		// arguments, or a disabled page keeps receiving these messages.
		Messenger.AddListener<UIPackageBag>(FWEventType.G2U_RespondBag, HandleEventRespondBag);

		Messenger.AddListener<NetWorkHttpError>(FWEventType.G2U_RespondUseInBag, HandleRespondBagUseEvent);
		
		Messenger.AddListener<NetWorkHttpError>(FWEventType.G2U_RespondBagSell, HandleRespondBagSellEvent);
		
		Messenger.AddListener<PackageBagItem,ItemInfo>("U2U_OpenAlterWindow",this.OpenAlterWindow);
		
		Messenger.AddListener<ItemInfo>("U2U_OpenItemDetailWindow",this.OpenItemDetailWindow);
		
		Messenger.AddListener<PackageBagItem,ItemInfo>("U2U_OpenItemUseWindow",this.OpenItemUseWindow);

		Messenger.AddListener<int>("U2U_CurrentSelectItem",this.SetCurrentSelectItem);

		Messenger.AddListener("U2U_RemoveAlterWindow",this.RemoveAlterWindow);		
		
		Messenger.AddListener("U2U_RemoveItemDetailWindow",this.RemoveItemDetailWindow);
		
		Messenger.AddListener("U2U_RemoveItemUseWindow",this.RemoveItemUseWindow);
	}
	

	void EventUnRegister ()
	{
		Messenger.RemoveListener<UIPackageBag>(FWEventType.G2U_RespondBag, HandleEventRespondBag);
		
		Messenger.RemoveListener<NetWorkHttpError>(FWEventType.G2U_RespondUseInBag, HandleRespondBagUseEvent);

		Messenger.RemoveListener<NetWorkHttpError>(FWEventType.G2U_RespondBagSell, HandleRespondBagSellEvent);

		Messenger.RemoveListener<PackageBagItem,ItemInfo>("U2U_OpenAlterWindow",this.OpenAlterWindow);
		
		Messenger.RemoveListener<ItemInfo>("U2U_OpenItemDetailWindow",this.OpenItemDetailWindow);
		
		Messenger.RemoveListener<PackageBagItem,ItemInfo>("U2U_OpenItemUseWindow",this.OpenItemUseWindow);
		
		Messenger.RemoveListener<int>("U2U_CurrentSelectItem",this.SetCurrentSelectItem);
		
		Messenger.RemoveListener("U2U_RemoveAlterWindow",this.RemoveAlterWindow);		
		
		Messenger.RemoveListener("U2U_RemoveItemDetailWindow",this.RemoveItemDetailWindow);

		
		Messenger.RemoveListener("U2U_RemoveItemUseWindow",this.RemoveItemUseWindow);		
		
	}
}
