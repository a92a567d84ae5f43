/*
 * Describes one serializable tower on the map, filled field by field from a
 * FWProtoPackage.TowerData or through its properties. Its mode and state are bit flags: the Is…
 * methods test single bits, and ClearAnimationState removes the construction and exit bits.
 * GetSoldierStockPercent divides the soldier count by the capacity from GameRegulation.
 * GetBasicTower copies a subset of fields into a new BasicTower.
 */
using UnityEngine;


[System.Serializable]
public class Tower
{

    private int _id;
    private string _name;
    private FWUITowerType _type;
    private FWUITowerLevel _level;
    private FWUITowerState _state;
    private FWUIFactionColor _faction;
    private int _soldierCount;
    private int _initSoldierCount;

    private Vector3Serializer _position;

    private int _mode;
    /// <summary>
    /// Faction as int for a home tower, -1 otherwise; set by the TowerData constructor.
    /// </summary>
    private int _homeFaction;

    private BasicTower _basicTowerData;


    public Tower()
    {
    }


    public Tower(FWProtoPackage.TowerData towerData)
    {
        _id = towerData.id;
        _type = towerData.type;
        _level = towerData.level;
        // State arrives as a raw value and is cast to the FWUITowerState flags.
        _state = (FWUITowerState)towerData.state;
        _faction = towerData.faction;
        _soldierCount = towerData.soldierCount;
        _initSoldierCount = towerData.initSoldierCount;
        _position.x = towerData.position.x;
        _position.y = towerData.position.y;
        _position.z = towerData.position.z;
        _mode = towerData.mode;
        if (towerData.bHome)
        {
            _homeFaction = (int)_faction;
        }
        else
        {
            _homeFaction = -1;
        }
    }


    /// <summary>
    /// Exact compare: only mode 1 counts as normal, while the Score and Seize checks test single
    /// bits and can both be true.
    /// </summary>
    public bool ModeIsNormal()
    {
        return _mode == 1;
    }

    public bool IsModeScore()
    {
        return (_mode & (int)eTowerMode.Score) > 0;
    }

    public bool IsModeSeize()
    {
        return (_mode & (int)eTowerMode.Seize) > 0;
    }

    public bool IsChanging()
    {
        if ((_state & FWUITowerState.Constructing_Up) > 0
        || (_state & FWUITowerState.Constructing_Down) > 0)
        {
            return true;
        }
        return false;
    }


    public bool IsSinking()
    {
        if ((_state & FWUITowerState.Exiting) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears only the Constructing_Up, Constructing_Down and Exiting bits; Dispatching, Fighting
    /// and any other set bits stay.
    /// </summary>
    public void ClearAnimationState()
    {
        _state &= ~FWUITowerState.Constructing_Up;
        _state &= ~FWUITowerState.Constructing_Down;
        _state &= ~FWUITowerState.Exiting;
    }


    public bool IsDispatching()
    {
        return (_state & FWUITowerState.Dispatching) > 0;
    }

    public bool IsFighting()
    {
        return (_state & FWUITowerState.Fighting) > 0;
    }


    /// <summary>
    /// Float division of soldiers by the capacity for the current type and level: 5 soldiers at
    /// production level 1 (capacity 10) gives 0.5. A missing rule gives a capacity of -1 and so a
    /// negative result. Capacity 0, as for attack level 2, gives Infinity or NaN rather than an
    /// exception.
    /// </summary>
    public float GetSoldierStockPercent()
    {
        float maxCount = GameRegulation.GetMaxSoldierCount(_type, _level) * 1.0f;
        float curCount = _soldierCount * 1.0f;
        return curCount / maxCount;
    }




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


    public string name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }


    public FWUITowerType type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }

    public FWUITowerLevel level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }

    public FWUITowerState state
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

    public BasicTower basicTowerData
    {
        get
        {
            return _basicTowerData;
        }
        set
        {
            _basicTowerData = value;
        }
    }


    /// <summary>
    /// Copies only id, type, level, faction and soldierCount into a new object, calls Print on it
    /// and returns it; basicTowerData is not touched.
    /// </summary>
    public BasicTower GetBasicTower()
    {
        BasicTower tower = new BasicTower();
        tower.id = this.id;
        tower.type = this.type;
        tower.level = this.level;
        tower.faction = this.faction;
        tower.soldierCount = this.soldierCount;
        tower.Print();
        return tower;
    }

    public int soldierCount
    {
        get
        {
            return _soldierCount;
        }
        set
        {
            _soldierCount = value;
        }
    }


    public int initSoldierCount
    {
        get
        {
            return _initSoldierCount;
        }
        set
        {
            _initSoldierCount = value;
        }
    }


    public Vector3Serializer position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }

    public int mode
    {
        get
        {
            return _mode;
        }
        set
        {
            _mode = value;
        }
    }


    public int homeFaction
    {
        get
        {
            return _homeFaction;
        }
        set
        {
            _homeFaction = value;
        }
    }


    /// <summary>
    /// Converts between Vector3 and Vector3Serializer component by component; neither method reads
    /// tower state.
    /// </summary>
    public Vector3Serializer Vector3ToVector3Serializer(Vector3 pos)
    {
        Vector3Serializer v3s = new Vector3Serializer();
        v3s.x = pos.x;
        v3s.y = pos.y;
        v3s.z = pos.z;
        return v3s;
    }

    public Vector3 Vector3SerializerToVector3(Vector3Serializer vs)
    {
        return new Vector3(vs.x, vs.y, vs.z);
    }
}
