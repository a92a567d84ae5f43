/*
 * Carries one dispatch's data as settable fields: an army id, source and target tower ids, a
 * count, a faction and a dictionary of untyped lists. Nothing here checks the values, so whatever
 * a caller stores is returned unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FWUIDispatchInfo
{
    int _armyId;
    int _fromTowerId;
    int _targetTowerId;
    int _dispatchCount;
    FWUIFactionColor _armyFaction;
    /// <summary>
    /// ArrayList holds elements as object, so readers must cast each one back to its real type.
    /// </summary>
    Dictionary<int, ArrayList> _dicRow;

    public FWUIDispatchInfo()
    {
        // -1 marks each id and the count as unset until assigned, so a value of -1 read later
        // means no caller has set it.
        _armyId = -1;
        _fromTowerId = -1;
        _targetTowerId = -1;
        _dispatchCount = -1;
        // A new instance starts with no faction colour rather than the enum's default value.
        _armyFaction = FWUIFactionColor.Colourless;
        _dicRow = new Dictionary<int, ArrayList>();
    }

    public int armyId
    {
        set
        {
            _armyId = value;
        }
        get
        {
            return _armyId;
        }
    }

    public int fromTowerId
    {
        set
        {
            _fromTowerId = value;
        }
        get
        {
            return _fromTowerId;
        }
    }

    public int targetTowerId
    {
        set
        {
            _targetTowerId = value;
        }
        get
        {
            return _targetTowerId;
        }
    }

    public int dispatchCount
    {
        set
        {
            _dispatchCount = value;
        }
        get
        {
            return _dispatchCount;
        }
    }

    public FWUIFactionColor armyFaction
    {
        set
        {
            _armyFaction = value;
        }
        get
        {
            return _armyFaction;
        }
    }

    /// <summary>
    /// Assigning replaces the dictionary made by the constructor, so null can be stored here.
    /// </summary>
    public Dictionary<int, ArrayList> dicRow
    {
        set
        {
            _dicRow = value;
        }
        get
        {
            return _dicRow;
        }
    }
}
