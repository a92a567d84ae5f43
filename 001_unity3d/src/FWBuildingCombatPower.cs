/*
 * Pairs a building type with its combat power value for serialization.
 */
using System;
using UnityEngine;

[Serializable]
public struct FWBuildingCombatPower
{
    [field: SerializeField]
    public BuildType BuildType { get; set; }
    [field: SerializeField]
    public int CombatPower { get; set; }
}
