/*
 * Plain holder for one path entry, with the same fields GenerateBuildPositions writes for each
 * path object.
 */
using UnityEngine;

public class BuildItemPathData {
	public BuildItemPathEditor.PathType pathType {get; set;}
	public int posX {get; set;}
	public int posY {get; set;}
	public int rotationZ {get; set;}
	public int scaleX {get; set;}
	public int scaleY {get; set;}
}
