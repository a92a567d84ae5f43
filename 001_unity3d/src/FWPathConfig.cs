/*
 * Loads the PathConfig JSON text resource into a static map from stage id to named paths, each a
 * list of points with z set to 0. Init rebuilds only while the map is null or empty, so later
 * calls reuse it.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class FWPathConfig
{
	public static Dictionary<int, Dictionary<string, List<Vector3>>> PathDictionary;

	public FWPathConfig ()
	{
		
	}

	public static void Init ()
	{
		if (PathDictionary == null || PathDictionary.Count == 0) {
			PathDictionary = new Dictionary<int, Dictionary<string, List<Vector3>>> ();
			var textAsset = (TextAsset)Resources.Load ("PathConfig/PathConfig");
			var rootDictionary = Json.Deserialize (textAsset.text) as Dictionary<string, object>;
			if (rootDictionary != null) {
				foreach (var one in rootDictionary) {
					// Stage keys and point coordinates go through PVETools.TryParseInt, so
					// coordinates come in as whole numbers.
					int stageId = PVETools.TryParseInt (one.Key);
					var pathsDictionary = one.Value as Dictionary<string, object>;
					if (pathsDictionary != null) {
						Dictionary<string, List<Vector3>> mapPaths = new Dictionary<string, List<Vector3>> ();
						foreach (var pathOne in pathsDictionary) {
							var pathPointList = pathOne.Value as List<object>;
							if (pathPointList != null) {
								List<Vector3> pointList = new List<Vector3> ();
								foreach (var point in pathPointList) {
									var pointDictionary = point as Dictionary<string, object>;
									// Points that are not objects or lack x or y are skipped; the
									// path is still added, even with no points.
									if (pointDictionary != null && pointDictionary.ContainsKey ("x") &&
										pointDictionary.ContainsKey ("y")) {
										int x = PVETools.TryParseInt (pointDictionary ["x"].ToString ());
										int y = PVETools.TryParseInt (pointDictionary ["y"].ToString ());
										Vector3 position = new Vector3 (x, y, 0);
										pointList.Add (position);
									}
								}
								mapPaths.Add (pathOne.Key, pointList);
							}
						}
						PathDictionary.Add (stageId, mapPaths);
					}
				}
			}
		}
	}
}
