/*
 * Cursor over an FWPath: the current node index, the split index within that node, and walked
 * distances. The node queries go through FWPath.getNode, which gives null outside the path, so
 * hasNext and hasNextSplit stop at the end; path must be set first.
 */
using UnityEngine;

public class FWWalkingState
{
    public FWPath path;
    public int currentIndex = 0;
    public int split = 0;
    public float distance = 0; //总路程
    public float walked = 0; //已走过路程
    public float currentNodeWalk = 0; //前一个node的路程
    public float startArrivingDis;

    public float splitWalked = 0; // 分割node的路程
    public float splitIntervalWalked = 0; //分割间隔的路程
    public int splitIntervalIndex = 0;

    public FWWalkingState()
    {

    }

    public FWPathNode current
    {
        get { return path.getNode(currentIndex); }
    }

    public bool hasNext()
    {
        FWPathNode node = path.getNode(currentIndex + 1);
        return node != null;
    }

    public bool hasNextSplit()
    {
        for (int i = currentIndex + 1; path.getNode(i) != null; i++)
        {
            FWPathNode temp = path.getNode(i);
            if (temp.splits.Count > 0)
            {
                return true;
            }
        }
        return false;
    }
    public bool hasNextSplitInCurrentNode ()
    {
        FWPathNode temp = path.getNode(currentIndex);
        // True while split indexes an entry of the current node's splits; a node with none gives
        // Count - 1 = -1, so false.
        if (split <= temp.splits.Count - 1) {
            return true;
            
        }
        return false;
  
    }
}
