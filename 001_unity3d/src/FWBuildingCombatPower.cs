using System;
using UnityEngine;

/// <summary>
/// Combat power value for one building type.
/// </summary>
[Serializable]
public struct FWBuildingCombatPower
{
    [SerializeField]
    public BuildType BuildType { get; set; }
    public int CombatPower { get; set; }
}
