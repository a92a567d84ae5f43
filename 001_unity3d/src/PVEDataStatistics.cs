/*
 * Records one PVE level run: the player's id, name and device id, plus a level record holding
 * timing, counters, a result code and per-tower entries. The player fields are copied once from
 * the user manager when the object is built. The constructor also creates the level record, so
 * LevelInfo is never null unless a caller sets it to null. Tower entries go into
 * PVEStLevelData.TowersList, which makes itself on first read. The classes only store values;
 * other code fills them in and reads them back.
 */
using System.Collections.Generic;
using System;

public class PVEDataStatistics
{
	private int _userId;
	
	public int UserId {
		get {
			return this._userId;
		}
		set {
			_userId = value;
		}
	}

	private string _userName;
	
	public string UserName {
		get {
			return this._userName;
		}
		set {
			_userName = value;
		}
	}

	private string _deviceId;
	
	public string DeviceId {
		get {
			return this._deviceId;
		}
		set {
			_deviceId = value;
		}
	}
	private PVEStLevelData _levelInfo;
	
	public PVEStLevelData LevelInfo {
		get {
			return this._levelInfo;
		}
		set {
			_levelInfo = value;
		}
	}

	public PVEDataStatistics ()
	{
		// If GetUserData returns null, UserId stays 0 and UserName and DeviceId stay null. The
		// values are copied here only, so changes made to the user data after construction do not
		// show up in this object.
		FWUIUserData user = FWUserManager.GetInstance().GetUserData();
		if (user != null) {
			_userId = user.id;
			_userName = user.name;
			_deviceId = user.deviceId;
				
		}
		// Callers can write level stats through LevelInfo straight away without creating the
		// record first.
		_levelInfo = new PVEStLevelData();
	}
}


/// <summary>
/// Holds the values for one level run. Nothing here computes values or checks them against each
/// other. For example, PassedTime is not derived from StartTime and EndTime.
/// </summary>
public class PVEStLevelData
{
	private int _levelId;

	
	public int LevelId {
		get {
			return this._levelId;
		}
		set {
			_levelId = value;
		}
	}
	private DateTime _startTime;
	
	public DateTime StartTime {
		get {
			return this._startTime;
		}
		set {
			_startTime = value;
		}
	}
	private DateTime _endTime;
	
	public DateTime EndTime {
		get {
			return this._endTime;
		}
		set {
			_endTime = value;
		}
	}
	private double _passedTime;
	
	public double PassedTime {
		get {
			return this._passedTime;
		}
		set {
			_passedTime = value;
		}
	}
	private int _emigratedTime;
	
	public int EmigratedTime {
		get {
			return this._emigratedTime;
		}
		set {
			_emigratedTime = value;
		}
	}
	private int _initTotal;
	
	public int InitTotal {
		get {
			return this._initTotal;
		}
		set {
			_initTotal = value;
		}
	}
	private int _producedTotal;
	
	public int ProducedTotal {
		get {
			return this._producedTotal;
		}
		set {
			_producedTotal = value;
		}
	}
	private int _consumedTotal;
	
	public int ConsumedTotal {
		get {
			return this._consumedTotal;
		}
		set {
			_consumedTotal = value;
		}
	}
	private int _suppotTimes;
	
	public int SuppotTimes {
		get {
			return this._suppotTimes;
		}
		set {
			_suppotTimes = value;
		}
	}
	private int _percentage25Out;
	
	public int Percentage25Out {
		get {
			return this._percentage25Out;
		}
		set {
			_percentage25Out = value;
		}
	}
	private int _percentage50Out;
	
	public int Percentage50Out {
		get {
			return this._percentage50Out;
		}
		set {
			_percentage50Out = value;
		}
	}
	private int _percentage75Out;
	
	public int Percentage75Out {
		get {
			return this._percentage75Out;
		}
		set {
			_percentage75Out = value;
		}
	}
	private int _percentage100Out;
	
	public int Percentage100Out {
		get {
			return this._percentage100Out;
		}
		set {
			_percentage100Out = value;
		}
	}
	private int _gameResult;
	
	public int GameResult {
		get {
			return this._gameResult;
		}
		set {
			_gameResult = value;
		}
	}
	 
	
	
	
	private int _towersCount;
	
	public int TowersCount {
		get {
			return this._towersCount;
		}
		set {
			_towersCount = value;
		}
	}
	/// <summary>
	/// TowersCount is a separate field; nothing in this class keeps it equal to TowersList.Count.
	/// </summary>
	private List<PVEStTowerData> _towersList;
	
	public List<PVEStTowerData> TowersList {
		get {
			// The list is created on first read, so callers can Add without a null check. Setting
			// TowersList to null makes the next read return a new empty list.
			if (_towersList == null) {
				_towersList = new List<PVEStTowerData>();
			}
			return this._towersList;
		}
		set {
			_towersList = value;
		}
	}

	/// <summary>
	/// Each value set here equals the C# default. Fields not listed also keep their defaults: 0 for
	/// the ints and DateTime.MinValue for both times.
	/// </summary>
	public PVEStLevelData ()
	{
		_producedTotal = 0;
		_consumedTotal = 0;
		_suppotTimes = 0;
		_percentage25Out = 0;
		_percentage50Out = 0;
		_percentage75Out = 0;
		_percentage100Out = 0;
		_gameResult = 0;
		_passedTime = 0;
	}
}

/// <summary>
/// Holds one tower's entry in PVEStLevelData.TowersList. OccupyTime is a float, while the level's
/// PassedTime is a double.
/// </summary>
public class PVEStTowerData
{
	private int _towerId;
	
	public int TowerId {
		get {
			return this._towerId;
		}
		set {
			_towerId = value;
		}
	}
	private int _towerType;
	
	public int TowerType {
		get {
			return this._towerType;
		}
		set {
			_towerType = value;
		}
	}
	private float _occupyTime;
	
	public float OccupyTime {
		get {
			return this._occupyTime;
		}
		set {
			_occupyTime = value;
		}
	}
	private int _towerLevel;
	
	public int TowerLevel {
		get {
			return this._towerLevel;
		}
		set {
			_towerLevel = value;
		}
	}
}
