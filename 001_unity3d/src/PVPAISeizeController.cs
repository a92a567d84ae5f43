/*
 * Adds a chance check: CalcRandHit maps 0 to a miss and 1 to a hit, and 0.3 hits when
 * Random.Range(1f, 100f) is at most 30.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class PVPAISeizeController : PVPAIController
{
	public PVPAISeizeController () {
	}

    private bool CalcRandHit(float fRandValue)
    {
        if (fRandValue >= 1)
        {
            return true;
        }
        if (fRandValue <= 0)
        {
            return false;
        }
        fRandValue *= 100;
        return Random.Range(1f, 100f) <= fRandValue;
    }
}
