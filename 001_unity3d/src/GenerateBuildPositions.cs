/*
 * Editor helper run from the component's generate context menu item. It gathers the build item and
 * path markers among its children and turns each one into a string dictionary. It then logs the
 * whole set as one JSON object.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class GenerateBuildPositions : MonoBehaviour {

	[ContextMenu("generate")]
	public void GeneratePositions(){
		BuildItemEditor[] items = GetComponentsInChildren<BuildItemEditor>(); 
		BuildItemPathEditor[] paths = GetComponentsInChildren<BuildItemPathEditor>(); 


		Dictionary<string, Dictionary<string, string>> resultDic = new Dictionary<string, Dictionary<string, string>> ();

		if(items != null){
			for(int i=0;i<items.Length;i++){
				Dictionary<string, string> data = new Dictionary<string, string> ();
				data.Add("buildType", items[i].buildType.ToString());
				data.Add("page", items[i].buildPage.ToString());
				data.Add("stageId", items[i].buildStage.ToString());
				// The int cast truncates positions toward zero, so 12.7 becomes 12 and -3.5
				// becomes -3.
				data.Add("posX", ((int)items[i].transform.localPosition.x).ToString ());
				data.Add("posY", ((int)items[i].transform.localPosition.y).ToString ());
				// Items get the keys b0, b1 and so on, while paths get p0, p1, so the two loops
				// never add the same key.
				resultDic.Add("b"+i, data);
			}
		}


		if(paths != null){
			for(int i=0;i<paths.Length;i++){
				Dictionary<string, string> data = new Dictionary<string, string> ();
				data.Add("pathType", paths[i].pathType.ToString());
				data.Add("inType", paths[i].inType.ToString());
				data.Add("inPage", paths[i].inPage.ToString());
				data.Add("posX", ((int)paths[i].transform.localPosition.x).ToString ());
				data.Add("posY", ((int)paths[i].transform.localPosition.y).ToString ());
				// Rotation comes from the world rotation as Euler angles from 0 to 360 degrees,
				// while position and scale are local.
				data.Add("rotationZ", ((int)paths[i].transform.rotation.eulerAngles.z).ToString ());
				data.Add("scaleX", ((int)paths[i].transform.localScale.x).ToString ());
				data.Add("scaleY", ((int)paths[i].transform.localScale.y).ToString ());
				resultDic.Add("p"+i, data);
			}
		}

		Debug.Log ("----------------------------->" + Json.Serialize (resultDic));
	}
}
