/*
 * Inspector marker giving a path object a path type plus an inType and inPage, which
 * GenerateBuildPositions exports with its transform.
 */
using UnityEngine;

public class BuildItemPathEditor : MonoBehaviour {
	public enum PathType{
		direct = 0,
		notDirect = 1,
	}
	public BuildType inType = BuildType.none;
	public int inPage = 0;
	public PathType pathType = PathType.direct;
}
