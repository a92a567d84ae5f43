/*
 * Holds the data of one army: its towers, faction, soldier level and type, soldier counts, state,
 * speeds and rows. Plain get/set properties store the values without checks. ArmyController and
 * ArmyManager read and update it, most of all dicRow, speed and the soldier counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class FWUIArmy
{
	private int _id;										//ArmyId
	private GameObject _fromTower;							//出发塔
	private GameObject _targetTower;						//目标塔
	private FWUIFactionColor _faction;						//势力
	private FWUISoldierLevel _soldierLevel;					//兵级
	private FWUISoldierType _soldierType;					//兵种
	private int _maxSoldierCount;							//最大兵数
	private int _currentSoldierCount;						//当前总兵数
	private FWUIArmyState _state;							//行军状态
	private float _originSpeed;                             //原速度
    private float _speed;                                   //速度
	/// <summary>
	/// Maps row id to row GameObject. ArmyController adds rows under ids from 1 upward and destroys
	/// the army when row removal empties it.
	/// </summary>
	private Dictionary<int, GameObject> _dicRow;			//每一行逻辑状态，带有FWUISoldierRow脚本组件						
	private float _addtionalValue;

    public FWUIArmy()
    {
		// dicRow starts as an empty dictionary and addtionalValue at 1, so rows can be added
		// straight away.
		_dicRow = new Dictionary<int, GameObject>();
		_addtionalValue = 1.0f;
	}

	#region 外部调用接口
	public int id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
		}
	}

	public GameObject fromTower
	{
		get
		{
			return _fromTower;
		}
		set
		{
			_fromTower = value;
		}
	}

	public GameObject targetTower
	{
		get
		{
			return _targetTower;
		}
		set
		{
			_targetTower = value;
		}
	}

	public FWUIFactionColor faction
	{
		get
		{
			return _faction;
		}
		set
		{
			_faction = value;
		}
	}

	public FWUISoldierLevel soldierLevel
	{
		get
		{
			return _soldierLevel;
		}
		set
		{
			_soldierLevel = value;
		}
	}
	
	public FWUISoldierType soldierType
	{
		get
		{
			return _soldierType;
		}
		set
		{
			_soldierType = value;
		}
	}
	
	public int maxSoldierCount
	{
		get
		{
			return _maxSoldierCount;
		}
		set
		{
			_maxSoldierCount = value;
		}
	}
	
	public int currentSoldierCount
	{
		get
		{
			return _currentSoldierCount;
		}
		set
		{
			_currentSoldierCount = value;
		}
	}
	
	public FWUIArmyState state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
		}
	}

	public float originSpeed
	{
		get
		{
			return _originSpeed;
		}
		set
		{
			_originSpeed = value;
		}
	}

    /// <summary>
    /// ArmyController sets this from speedData or from the dispatch-adjusted speed; it never
    /// changes originSpeed.
    /// </summary>
    public float speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;
        }
    }

	public float addtionalValue
	{
		get
		{
			return _addtionalValue;
		}
		set
		{
			_addtionalValue = value;
		}
	}
	
	public Dictionary<int, GameObject> dicRow
	{
		get
		{
			return _dicRow;
		}
		set
		{
			_dicRow = value;
		}
	}
	#endregion
}
