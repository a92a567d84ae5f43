/*
 * Polls a PVP match for an end state and, once found, stops polling and asks the network manager
 * to check the result. StartCheck starts repeated Check calls and EndCheck stops them. Check also
 * stops itself when the condition is met. The pvpManager property must be set first, otherwise
 * every Check returns at once. Only Normal game mode is examined. CheckIsLose is a separate query
 * that callers can make at any time.
 */
using UnityEngine; 
using System.Collections.Generic;
/// <summary>
/// PVP游戏结果检查器.
/// <para>简要动态检查PVP游戏结果.</para>
/// </summary>
public class PVPGameResultChecker : MonoBehaviour 
{
	private PVPManager								_pvpManager;
	
	public PVPManager 								pvpManager {
		get{
			return _pvpManager;
		}
		set{
			_pvpManager = value;
		}
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// 开始检查游戏结果.
	/// </summary>
	public void StartCheck()
	{
		// The first Check runs after 3 s and then every 1 s. Each StartCheck call adds another
		// repeating invocation; CancelInvoke("Check") removes all of them.
		InvokeRepeating("Check",3f,1f);
	}
	
	/// <summary>
	/// 结束检查.
	/// </summary>
	public void EndCheck()
	{
		if (IsInvoking("Check")) {
			CancelInvoke("Check");
		}
	}
	
	/// <summary>
	/// 检查游戏结果.
	/// </summary>
	private void Check()
	{
		if(_pvpManager == null)
		{
			return;
		}
		
		// The number of factions in this list decides which branch below can end the match.
		List<FWUIFactionColor> factionList = _pvpManager.GetTowersManager().GetFactionListRealTime(true);
		if(_pvpManager.GetGameMode() == FWUIGameMode.Normal)
		{
			// In 1vN, exactly one faction must remain and hold at least the total soldier count.
			// For example, with 120 total and 120 of that colour, polling stops and the result is
			// requested immediately.
			if(_pvpManager.GetGameTeamMode() == FWUIGameTeamMode.TM1VN && factionList.Count == 1)
			{
				//足够多的士兵拥有该颜色
				FWUIFactionColor color = factionList[0];
				int totalSoldierCount = _pvpManager.GetSoldierTotalCount();
				int factionSoldierCount = _pvpManager.GetFactionSoldierCount(color);
				if(factionSoldierCount >= totalSoldierCount)
				{
					//可以产生游戏结果
					Logs.Log(this,"PVPGameResultChecker Check factionSoldierCount >= totalSoldierCount",LogLevel.NORMAL);
					CancelInvoke("Check");
					
					FWNetworkManager.GetInstance().CheckPVPGameResult();
					
				}
			}
			
			// In 2v2, one remaining faction is checked alone. Two factions are summed only if
			// IsSameGroup says they are allies. For example, 50 + 70 against a total of 120
			// passes.
			if(_pvpManager.GetGameTeamMode() == FWUIGameTeamMode.TM2V2 && factionList.Count <= 2)
			{
				//存活颜色队伍不大于2个 
				int factionListCount = factionList.Count;
				int totalSoldierCount = _pvpManager.GetSoldierTotalCount();
				int factionSoldierCount = 0;
				if(factionListCount == 1)//只剩余一支队伍
				{
					factionSoldierCount = _pvpManager.GetFactionSoldierCount(factionList[0]);
				}
				else
				{
					//剩余某种颜色的队伍只能是，一个队里两种颜色不相同的队 不可能是两种颜色相同的队
					if(_pvpManager.IsSameGroup(factionList[0],factionList[1]))
					{
						for(int i = 0; i < factionList.Count; ++i)
						{
							factionSoldierCount += _pvpManager.GetFactionSoldierCount(factionList[i]);	
						}
					}
					else//当出现同时操作的时候 得到两个颜色不同的队伍不可能是一个队里 直接屏蔽之
					{
						// When the two factions are not allies, polling simply continues and the
						// next tick checks again.
						return;
					}
					
				}
				
				if(factionSoldierCount >= totalSoldierCount)
				{
					//可以产生游戏结果
					CancelInvoke("Check");
					// Unlike the 1vN branch, the 2v2 result request is made 2 s later through
					// CallLaterMono.
					CallLaterMono.instance.delayCall(new System.Action(CheckPVPGameResult),2f);
					
				}
			}
		
			
		}
	}
	
	/// <summary>
	/// 判断是否游戏输了
	/// </summary>
	/// <returns>
	/// 输了返回 <c>true</c>.
	/// </returns>
	/// <param name='faction'>
	/// 要检查的阵营.
	/// </param>
	public bool CheckIsLose(FWUIFactionColor faction)
	{
		// Returns true only in 1vN team mode, and only when the given faction has zero soldiers.
		// Every other case returns false.
		if(_pvpManager == null)
		{
			return false;
		}
		
		List<FWUIFactionColor> factionList = _pvpManager.GetTowersManager().GetFactionListRealTime(true);

		if(_pvpManager.GetGameTeamMode() == FWUIGameTeamMode.TM1VN)
		{
			
			int factionSoldierCount = _pvpManager.GetFactionSoldierCount(faction);
			
			if(factionSoldierCount == 0)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Target of the delayed 2v2 call; the request is the same one the 1vN branch makes directly.
	/// </summary>
	private void CheckPVPGameResult()
	{
		FWNetworkManager.GetInstance().CheckPVPGameResult();
	}
	
	
	
	
}
