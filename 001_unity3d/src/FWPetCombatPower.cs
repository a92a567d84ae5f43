using System;
using UnityEngine;

/// <summary>
/// Combat power value for one pet id.
/// </summary>
[Serializable]
public struct FWPetCombatPower
{
    [SerializeField]
    public int PetId { get; set; }
    public int CombatPower { get; set; }
}
