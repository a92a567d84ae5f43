/*
 * Keeps at most one halo marker per faction colour in a static dictionary that is shared across
 * the scene. Show builds and places a halo only when that colour has none yet. Remove destroys the
 * halo and frees the slot, so a later Show for that colour creates a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPStartShowPlayerCirle : MonoBehaviour {
	
	private static Dictionary<FWUIFactionColor,GameObject> dic = new Dictionary<FWUIFactionColor, GameObject>();

	public static void Show(FWUIFactionColor color, Vector3 tk2dWorldPos)
	{
		if (!dic.ContainsKey(color)) {
				// The halo is placed by projecting the tk2d world point to screen space through
				// the tk2dCamera, moving it up 20 pixels, and mapping it back through the UI Root
				// camera.
				GameObject obj = Instantiate(Resources.Load("UI/PVP/PVPStartPlayerCirle")) as GameObject;
				obj.transform.parent = GameObject.Find("UI Root").transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.position = GameObject.Find("UI Root").transform.FindChild("Camera").camera.ScreenToWorldPoint(GameObject.Find("tk2dCamera").camera.WorldToScreenPoint(tk2dWorldPos)+new Vector3(0,20,0));
		
				UISprite sprite = obj.transform.FindChild("out").GetComponent<UISprite>();
				UISprite inner = obj.transform.FindChild("out/inner").GetComponent<UISprite>();
			
				string spriteName1 = "Sprite_War_Halo1_";
				string spriteName2 = "Sprite_War_Halo2_";
				// Each sprite name is the prefix plus a two-letter colour suffix, for example Red
				// gives Sprite_War_Halo1_Rd. Colourless keeps the bare prefixes and shrinks the
				// outer sprite to zero scale.
				switch (color) {
			case FWUIFactionColor.Blue:
				spriteName1 += "Bu";
				spriteName2 += "Bu";
				break;
			case FWUIFactionColor.Green:
				spriteName1 += "Gn";
				spriteName2 += "Gn";
				break;
			case FWUIFactionColor.Red:
				spriteName1 += "Rd";
				spriteName2 += "Rd";
				break;
			case FWUIFactionColor.Yellow:
				spriteName1 += "Yw";
				spriteName2 += "Yw";
				break;
			case FWUIFactionColor.Colourless:
				sprite.transform.localScale = Vector3.zero;
				break;
				}	
			
				sprite.spriteName = spriteName1;
				inner.spriteName = spriteName2;
			
				// The halo is registered last, so a colour already in the dictionary is skipped by
				// every later Show call.
				dic.Add (color,obj);
		}
	}

	public static void Remove(FWUIFactionColor color)
	{
		if (dic.ContainsKey(color)) {
				Destroy(dic[color]);
				dic.Remove(color);
		}
	}

}
