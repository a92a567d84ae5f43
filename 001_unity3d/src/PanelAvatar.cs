/*
 * Avatar picker. Start reads the player's current avatar and builds one cell per avatar into the
 * grid, keyed by avatar id. It then highlights the current cell. While enabled, the panel listens
 * for cell selection, locked-cell taps and the server's reply. Confirm sends a change request only
 * when the selection differs, and the reply closes the waiting layer and the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelAvatar : MonoBehaviour 
{
	#region Button Objects
	public GameObject buttonBack_ = null;
	public GameObject buttonConfirm_ = null;
	#endregion
	
	#region other Objects

	public GameObject gridAvatar_ = null;

	#endregion

	#region Variables

	private Dictionary<int,GameObject> DicAvatarCell = new Dictionary<int, GameObject>();
	/// <summary>
	/// -1 means no avatar is selected.
	/// </summary>
	private int selectedAvatarID_ = -1;

	#endregion

	#region MonoBehaviour

	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(buttonBack_).onClick = onButtonBackClicked;
		UIEventListener.Get(buttonConfirm_).onClick = onButtonConfirmClicked;

		// This must run before initAvatarList, which highlights the cell with this id.
		selectedAvatarID_ = FWUserManager.GetInstance().GetUserData().avatarId;

		initAvatarList();

		PackageAndBuildData.AddTweenScale(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	#endregion

	#region Event Listeners

	void OnEnable()
	{
		Messenger.AddListener<int> (FWEventType.U2U_AvatarCellSelected, onAvatarCellSelected);
		Messenger.AddListener<int> (FWEventType.U2U_AvatarCellLocked, onAvatarCellLocked);
		Messenger.AddListener (FWEventType.G2U_RespondSelectAvatar, onAvatarChanged);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<int>(FWEventType.U2U_AvatarCellSelected, onAvatarCellSelected);
		Messenger.RemoveListener<int>(FWEventType.U2U_AvatarCellLocked, onAvatarCellLocked);
		Messenger.RemoveListener (FWEventType.G2U_RespondSelectAvatar, onAvatarChanged);
	}

	#endregion

	#region Button Handler

	private void onAvatarCellSelected(int id)
	{
		// Both ids must be keys in DicAvatarCell. The old cell is deselected before the new one is
		// selected.
		GameObject selectedObj = DicAvatarCell [selectedAvatarID_];
		GameObject cellObj = DicAvatarCell [id];
		
		selectedObj.GetComponent<AvatarCell> ().disSelect ();
		cellObj.GetComponent<AvatarCell> ().select ();
		
		selectedAvatarID_ = id;
	}

	private void onAvatarCellLocked(int id)
	{
		string strTip = null;
		AvatarItem avatarItem = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[id];
		List<KeyValuePair<AvatarItem.UnLockRequireMentType,int>> lockList = avatarItem.unLockRequireMentList;
		for (int i = 0; i < lockList.Count; i++) 
		{
			KeyValuePair<AvatarItem.UnLockRequireMentType,int> kvp = lockList[i];
			// Only requirements with a positive value produce a tip. A later matching entry
			// overwrites an earlier one, and when none match strTip stays null.
			if(kvp.Value > 0)
			{
				if(kvp.Key == AvatarItem.UnLockRequireMentType.SINGLE_PLAY)
				{
					// The [RRGGBB]…[-] markers are NGUI colour tags around each part of the text.
					strTip = "[00A5E2]您的单人关卡需要突破[-][E60012]" + kvp.Value.ToString() + "[-][00A5E2]哦";
				}
				else if(kvp.Key == AvatarItem.UnLockRequireMentType.PVP)
				{
					strTip = "[00A5E2]您的PVP段位需要达到[-][E60012]" + Utils.getPvPLadderLevelNameByLevel(kvp.Value) + "[-][00A5E2]哦";
				}
			}
		}
		TipsLayer.showError (strTip, gameObject);
	}

	private void onAvatarChanged()
	{
		//隐藏loading框
		Messenger.Broadcast (FWEventType.U2U_RemoveWaitingLayer);

		Messenger.Broadcast (FWEventType.U2U_RemoveAvatarPanel);
	}

	private void onButtonBackClicked(GameObject obj)
	{
		Messenger.Broadcast (FWEventType.U2U_RemoveAvatarPanel);
	}

	private void onButtonConfirmClicked(GameObject obj)
	{
		// The request is sent only for a real selection that differs from the avatar the player
		// already has. In every other case the panel just closes.
		if( (selectedAvatarID_ != -1) && !selectedAvatarID_.Equals(FWUserManager.GetInstance().GetUserData().avatarId) )
		{
			// The waiting layer shown here is removed in onAvatarChanged when the server replies.
			Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
			Messenger.Broadcast(FWEventType.U2G_RequestSelectAvatar, selectedAvatarID_);
		}
		else
		{
			Messenger.Broadcast (FWEventType.U2U_RemoveAvatarPanel);
		}
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// 初始化头像列表
	/// </summary>
	private void initAvatarList()
	{
		List<AvatarItemInfo> avatarItemInfoList = AvatarInfoManager.getInstance().avatarItemInfoList;
		if(avatarItemInfoList != null && avatarItemInfoList.Count > 0)
		{
			for (int i = 0; i < avatarItemInfoList.Count; i++) 
			{
				AvatarItemInfo avatarItemInfo = avatarItemInfoList[i];
				GameObject cellObj = NGUITools.AddChild(gridAvatar_, (GameObject)Resources.Load("UI/Avatar/AvatarCell"));
				cellObj.name = "avatarCell" + i.ToString();
				cellObj.GetComponent<AvatarCell>().updateCell(avatarItemInfo);
				// Dictionary.Add throws if two avatar infos share an id.
				DicAvatarCell.Add(avatarItemInfo.id, cellObj);
			}
			// Makes the grid lay out the new cells on its next update.
			gridAvatar_.GetComponent<UIGrid>().repositionNow = true;
			// The player's current avatar id must be among the listed avatars.
			DicAvatarCell[selectedAvatarID_].GetComponent<AvatarCell>().select();
		}

	}


	#endregion
}
