/*
 * Sorts result items by currentRank in descending order, so a rank of 3 comes before 1.
 */
using System;
using System.Collections.Generic;

public class GameResultComparer : IComparer<FWUIGameResultItem>
{
  public enum CompareType
    {
      CurrentRank
    }
  private CompareType type;

  public int Compare(FWUIGameResultItem x, FWUIGameResultItem y)
  {
    return y.currentRank.CompareTo(x.currentRank);
  }
}
