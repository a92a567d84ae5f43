/*
 * Holds a row's integer id, a disabled flag and a dictionary of GameObjects keyed by integer. The
 * constructor creates the dictionary empty; the id and flag keep their defaults of 0 and false.
 */
using UnityEngine;
using System.Collections.Generic;

public class FWUISoldierRow
{
    int _id;
    bool _bDisable;
    Dictionary<int, GameObject> _soldierDic;

    public FWUISoldierRow()
    {
        _soldierDic = new Dictionary<int, GameObject>();
    }
    
    public int id
    {
        set
        {
            _id = value;
        }
        get
        {
            return _id;
        }
    }

    public bool bDisable
    {
        set
        {
            _bDisable = value;
        }
        get
        {
            return _bDisable;
        }
    }

    /// <summary>
    /// The setter swaps in the caller's dictionary object, so null can be assigned.
    /// </summary>
    public Dictionary<int, GameObject> soldierDic
    {
        set
        {
            _soldierDic = value;
        }
        get
        {
            return _soldierDic;
        }
    }
}
