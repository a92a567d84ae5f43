// Stand-in for the A* Pathfinding Project's Seeker: with no graph to search, a path is the straight line from start to end.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
    public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
    {
        Path path = new Path();
        path.vectorPath = new List<Vector3> { start, end };
        if (callback != null)
        {
            callback(path);
        }
        return path;
    }
}
