using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The soldier amount bar of a battle: one part per faction that has taken part in the match, in
/// the order the factions first held towers.
/// </summary>
public class AmountBarController : MonoBehaviour
{
    private readonly List<FWUIFactionColor> factionList = new List<FWUIFactionColor>();

    public List<FWUIFactionColor> FactionList
    {
        get { return factionList; }
    }

    private void Update()
    {
        foreach (FWUIFactionColor faction in TowersManager.GetInstance().GetFactionListRealTime(true))
        {
            if (!factionList.Contains(faction))
            {
                factionList.Add(faction);
            }
        }
    }
}
