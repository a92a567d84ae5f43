/*
 * Drives one avatar slot in an NGUI picker. updateCell loads an AvatarItemInfo, sets the cell to
 * locked or normal, and swaps in its sprite from the avatar config. select and disSelect toggle
 * the highlight. A click broadcasts the avatar id through Messenger on one of two events, chosen
 * by the cell's state, so the owner of the cells decides what happens next.
 */
using UnityEngine;

public class AvatarCell : MonoBehaviour
{
	public enum AvatarCellStatus
	{
		STATUS_NORMAL,
		STATUS_SELECTED,		
		STATUS_LOCKED	
	};
	/// <summary>
	/// Controls click handling: only NORMAL and LOCKED cells broadcast, so a SELECTED cell ignores
	/// clicks.
	/// </summary>
	private AvatarCellStatus status_;

	public GameObject buttonAvatar_;
	public GameObject widgetLock_;
	public GameObject spriteSelected_;
	public GameObject spriteAvatar_;

	private int avatarID_;


	public void updateCell(AvatarItemInfo item)
	{
		avatarID_ = item.id;
		//如果没有被选中，图片名字要和id匹配

		if(item.locked)
		{
			status_ = AvatarCellStatus.STATUS_LOCKED;
			NGUITools.SetActive(widgetLock_,true);
			NGUITools.SetActive(spriteSelected_,false);
		}		
		else
		{
			status_ = AvatarCellStatus.STATUS_NORMAL;
			NGUITools.SetActive(widgetLock_,false);
			NGUITools.SetActive(spriteSelected_,false);
		}
		

		UISprite sprite = spriteAvatar_.GetComponent<UISprite>();
		// The dictionary indexer throws if item.id has no entry, so every id passed to updateCell
		// must exist in AvatarItemDic.
		sprite.spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[item.id].strSpriteFileName;
		sprite.MakePixelPerfect();

	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(buttonAvatar_).onClick = onButtonAvatarClicked;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
	}


	void OnDisable()
	{
	}

	public void select()
	{
		NGUITools.SetActive(spriteSelected_,true);
		status_ = AvatarCellStatus.STATUS_SELECTED;
	}

	public void disSelect()
	{
		NGUITools.SetActive(spriteSelected_,false);
		status_ = AvatarCellStatus.STATUS_NORMAL;
	}

	/// <summary>
	/// 处理头像点击事件，发送信息到头像对话框
	/// </summary>
	void onButtonAvatarClicked(GameObject obj)
	{
		//为选择状态则发送信息
		if(status_ == AvatarCellStatus.STATUS_NORMAL)
		{
			Messenger.Broadcast<int>(FWEventType.U2U_AvatarCellSelected,avatarID_);

		}		
		else if(status_ == AvatarCellStatus.STATUS_LOCKED)
		{
			Messenger.Broadcast<int>(FWEventType.U2U_AvatarCellLocked,avatarID_);
		}
		
		
		
	}

}
