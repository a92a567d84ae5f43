/*
 * Keeps an ordered list of straight path segments and a running total of their lengths. The
 * Vector3 overload of addNode numbers each segment by its position, sets its length and target
 * tower, then runs its split analysis before storing it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class FWPath
{
    private List<FWPathNode> _path = new List<FWPathNode>();
    public float distance = 0;
    public GameObject targetTower;

    public FWPath()
    {

    }

    /// <summary>
    /// This overload leaves the node's index and length, and the path's distance total, as they
    /// are.
    /// </summary>
    public FWPathNode addNode(FWPathNode node, bool isEnd = false)
    {
        _path.Add(node);
        node.analyseNode(isEnd);
        return node;
    }

    public FWPathNode addNode(Vector3 start, Vector3 end, bool isEnd = false)
    {
        FWPathNode node = new FWPathNode();
        node.startPos = start;
        node.endPos = end;
        node.index = _path.Count;
        node.distance = (Vector3.Distance(start, end));
        distance += node.distance;
        node.targetTower = targetTower;
        node.analyseNode(isEnd);
        _path.Add(node);
        return node;
    }

    public FWPathNode getNode(int index)
    {
        if (index >= _path.Count || index < 0)
        {
            return null;
        }
        return _path[index];
    }

    public float GetPathLength()
    {
        return _path.Sum(pathNode => pathNode.distance);
    }

}
