/*
 * Holds an integer id and a dictionary that maps integer keys to lists of GameObjects, which the
 * constructor creates empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class FWUIBasicArmy
{
    int _id;
    Dictionary<int, List<GameObject>> _dicRows;
    public FWUIBasicArmy()
    {
        _dicRows = new Dictionary<int, List<GameObject>>();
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

    /// <summary>
    /// The setter swaps in the caller's dictionary object, so null can be assigned.
    /// </summary>
    public Dictionary<int, List<GameObject>> dicRows
    {
        set
        {
            _dicRows = value;
        }
        get
        {
            return _dicRows;
        }
    }
}
