/*
 * Record filled by FWPathNode.analyseNode for one tower a segment passes: span distances from the
 * segment start, side offsets, per-side soldier counts and sampled column widths.
 */
using System.Collections.Generic;

public class FWSplitData
{
    public float splitPosInRow = 0;
    public float startInNode = 0;
    public float endInNode = 0;
    public float middleInNode = 0;
    public float r = 0;
    public float shiftDistance = 0;

    public List<FWSplitingInfo> leftSplitInfos;
    public List<FWSplitingInfo> rightSplitInfos;
    public int leftSoldierCount;
    public int rightSoldierCount;
    public float SplitingInterval;
}
