/*
 * Inspector marker that tags a scene object with a build type, page and stage.
 */
using UnityEngine;

public class BuildItemEditor : MonoBehaviour {
	public BuildType buildType = BuildType.none;
	public int buildPage = 0;
	public int buildStage = 0;
}
