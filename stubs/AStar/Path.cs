// Stand-in for the A* Pathfinding Project's Path: the result handed to the seeker's callback.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public bool error;

        public string errorLog = string.Empty;

        public List<Vector3> vectorPath = new List<Vector3>();
    }
}
