using UnityEngine;

/// <summary>
/// 类功能描述: 管理对象的全局状态
/// </summary>
public class PVEManager_GlobalState : PVEState<PVEManager>
{
	/// <summary>
	/// entityType的单件 
	/// <summary>
	private static PVEManager_GlobalState instance;
	
	/// <summary>
	/// 构造函数
	/// <summary>
	public PVEManager_GlobalState()
	{	
	}
	
	/// <summary>
	/// 属性封装
	/// <summary>
	public static PVEManager_GlobalState Instance
	{
		get
		{		
			// Created on first access and kept for the process; every caller shares this one state
			// object.
			if (instance == null)
			{
				instance = new PVEManager_GlobalState();
			}
			return instance;
		}
	}	
	
	//进入状态切换
	public override void Enter (PVEManager manager)
	{
	}			
	
	//进入状态后更新
	public override void Execute (PVEManager manager)
	{
	}
	
	//退出状态切换	   
	public override void Exit (PVEManager manager)
	{
	}	
}
