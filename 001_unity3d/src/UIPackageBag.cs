/*
 * Groups item stacks into material, consumable, special and pet-food lists, where each item is an
 * id with a count.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UIPackageBag
{
    public List<PackageBagItem> MaterialBag { get; set; }
    public List<PackageBagItem> ConsumablesBag { get; set; }
    public List<PackageBagItem> SpecialBag { get; set; }
    public List<PackageBagItem> PetFoodsBag { get; set; }
}

[Serializable]
public class PackageBagItem : IComparable<PackageBagItem>
{
    public int nItemId { get; set; }
    public int nItemCount { get; set; }

    /// <summary>
    /// Reverses id order so higher ids sort first; for example, ids 3 and 7 sort as 7, 3, and equal
    /// ids compare as 0.
    /// </summary>
    public int CompareTo(PackageBagItem other)
    {
        if (nItemId < other.nItemId)
        {
            return 1;
        }
        else if (nItemId == other.nItemId)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
}
