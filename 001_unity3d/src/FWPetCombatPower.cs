/*
 * Pairs a pet id with its combat power value for serialization.
 */
using System;
using UnityEngine;

[Serializable]
public struct FWPetCombatPower
{
    [field: SerializeField]
    public int PetId { get; set; }
    [field: SerializeField]
    public int CombatPower { get; set; }
}
