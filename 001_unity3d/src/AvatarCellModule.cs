/*
 * Builds one shared catalogue of avatars from the configured avatar dictionary. It holds the
 * catalogue both as a list and as an id-keyed dictionary, and both share the same AvatarItemInfo
 * objects. getInstance creates the single manager lazily, and its constructor fills both
 * collections at once, marking every avatar unlocked.
 */
using System.Collections.Generic;

public class AvatarItemInfo
{
	public AvatarItemInfo(int id, string fileName, bool locked)
	{
		this.id = id;
		this.spriteFileName = fileName;
		this.locked = locked;
	}

	public int id;
	public string spriteFileName;
	public bool locked;
}

public class AvatarInfoManager		
{
	private static AvatarInfoManager s_manager = null;
	private static object lock_ = new object(); 
	private List<AvatarItemInfo> listInfo_ = new List<AvatarItemInfo>();
	private Dictionary<int,AvatarItemInfo> dicInfo_ = new Dictionary<int, AvatarItemInfo>();
	
	public AvatarInfoManager()
	{
		init();
	}

	public List<AvatarItemInfo> avatarItemInfoList
	{
		get{ return listInfo_; }
	}

	public Dictionary<int,AvatarItemInfo> avatarItemInfoDic
	{
		get{ return dicInfo_; }
	}

	/// <summary>
	/// Double-checked locking: the outer test skips the lock once the instance exists, and the
	/// inner test stops two threads that both saw null from each building a manager.
	/// </summary>
	public static AvatarInfoManager getInstance()
	{
		if(s_manager == null)
		{
			lock(lock_)
			{
				if(s_manager == null)
				{
					s_manager = new AvatarInfoManager();
				}
				
			}
		}
		return s_manager;
	}
	
	private void init()
	{
		AvatarConfig avatarCfg = ConfigurationManager.Instance.AvatarConfig;
		Dictionary<int, AvatarItem> avatarDic = avatarCfg.AvatarItemDic;
		
		if (avatarDic != null && avatarDic.Count > 0)
		{
			foreach(var item in avatarDic)
			{
				
				AvatarItemInfo info = null;
				if(dicInfo_.ContainsKey(item.Key))
				{
					info = dicInfo_[item.Key];
				}
				else
				{
					// The list follows the dictionary's enumeration order, and the sprite name is
					// copied from the config entry at build time.
					info = new AvatarItemInfo(item.Key, item.Value.strSpriteFileName, false);
					
					listInfo_.Add(info);
					
					
					dicInfo_.Add(item.Key, info);
				}
			}
		}
		
	}
}
