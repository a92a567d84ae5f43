/*
 * Shows a win or lose result panel and later animates it away. A static reference keeps a single
 * panel at a time. ShowFX loads the panel prefab under "UI Root", turns on either the "win" or the
 * "lose" child, and stores that child's "text" object as the title. HideFX uses both statics, so
 * ShowFX must run first; HideFX does nothing when no panel exists. For SinglePVP, the title moves
 * into the result menu while the rest fades and slides down before being destroyed. Other game
 * types tween the panel in and the title up and out.
 */
using UnityEngine;

public class PVPGameResultShowFX : MonoBehaviour {
	
	
	
	static private GameObject resultFxobj;
	static GameObject resultTitle;	
	
	public static void ShowFX(bool isWin, float time = 0)
	{
		// While a panel exists, further calls are ignored, including a different isWin value.
		if (resultFxobj == null)
		{
			GameObject pre =  (Instantiate(Resources.Load("UI/PVP/PVPGameResultShowFXPanel")) as GameObject) ;
			
			if(pre!=null)
			{
				pre.name = "PVPGameResultShowFXPanel";
				pre.transform.parent = GameObject.Find("UI Root").transform;
				pre.transform.localPosition = Vector3.zero;
				pre.transform.localScale = Vector3.one;
				
				// The prefab must have children named "win" and "lose", and each must have a child
				// named "text".
				GameObject winobj = pre.transform.FindChild("win").gameObject;
				GameObject loseobj = pre.transform.FindChild("lose").gameObject;
				
				
				if (isWin)
				{
					winobj.SetActive(true);
					resultTitle = winobj.transform.FindChild("text").gameObject;
					loseobj.SetActive(false);
					
					Destroy(resultFxobj, 2);
				}
				else
				{
					winobj.SetActive(false);
					loseobj.SetActive(true);
					
					resultTitle = loseobj.transform.FindChild("text").gameObject;
					Destroy(resultFxobj, 2);
				}
				// Stored statically so HideFX can find this panel and so later ShowFX calls are
				// skipped.
				resultFxobj = pre;
				// Sets the NGUI panel depth to 9, which orders its drawing against other panels by
				// depth.
				pre.GetComponent<UIPanel>().depth = 9;
			}
		}
		
	}
	
	public static void HideFX(FWUIGameType gameType, bool gameResult = true)
	{

        if (resultFxobj != null)
        {
            if (gameType == FWUIGameType.SinglePVP )
            {

                GameObject gameResultSp = GameObject.Find("UI Root");

                // Moving the title under UI Root keeps it alive when the panel is destroyed below,
                // and lets it move on its own.
                resultTitle.transform.parent = gameResultSp.transform;
				resultTitle.transform.localPosition = new Vector3(resultTitle.transform.localPosition.x, 13, 0);
				
				TweenPosition tp = resultTitle.AddComponent<TweenPosition>();
				tp.worldSpace = true;
				tp.from = resultTitle.transform.position;
				// With worldSpace on, the target is converted from UI Root local space. The y
				// value is 224 for a win and 159 for a loss.
				tp.to = gameResultSp.transform.TransformPoint(new Vector3(resultTitle.transform.localPosition.x, gameResult ? 224 : 159, 0));
				
				tp.duration = 0.3f;
				tp.Play();
                
				tp.AddOnFinished(delegate () {
					// An object tagged PVEGameResultMenu must exist when the tween ends. The local
					// y is set again because the new parent changes the local frame.
					resultTitle.transform.parent = GameObject.FindWithTag("PVEGameResultMenu").transform;	
					resultTitle.transform.localPosition = new Vector3(resultTitle.transform.localPosition.x, gameResult ? 224 : 159, 0);
				});
				
				
				
                // Every descendant except the panel root and objects with a ParticleEmitter fades
                // to alpha 0 over 0.3 s.
                Transform[] tfs = resultFxobj.GetComponentsInChildren<Transform>();
				for (int i = 0; i < tfs.Length; i++)
				{
					if (tfs[i].gameObject != resultFxobj && tfs[i] != null &&
						tfs[i].gameObject != null && tfs[i].GetComponent<ParticleEmitter>() == null)
					{
						TweenAlpha ta = TweenAlpha.Begin(tfs[i].gameObject, 0.3f, 0);
					}
				}

				// The panel slides to y -200 in 0.3 s and is destroyed when the slide ends.
				TweenPosition tPos = TweenPosition.Begin(resultFxobj, 0.3f, new Vector3(0, -200, 0));

				tPos.AddOnFinished(delegate () {
					Destroy(resultFxobj);
				});
            }
            else
            {
				
				
                // The panel moves from (0,-200,0) to (1,1,1) over 0.5 s and fades in over the same
                // time. When the fade ends, the panel is destroyed 0.5 s later.
                TweenPosition tp = resultFxobj.AddComponent<TweenPosition>();
				if (tp != null)
				{
					tp.from = new Vector3(0, -200, 0);
					tp.to = Vector3.one;
					tp.duration = 0.5f;
					tp.AddOnFinished(new EventDelegate(delegate()
					{
						DestroyImmediate(tp);
					}));
				}
				
				TweenAlpha ta = resultFxobj.AddComponent<TweenAlpha>();
				if (ta != null)
				{
					ta.from = 0;
					ta.to = 1;
					if (tp != null)
					{
						ta.duration = tp.duration;
						ta.AddOnFinished(new EventDelegate(delegate()
						{
							Destroy(tp);
							Destroy(resultFxobj, 0.5f);
						}));
					}
				}
				
				// The title stays a child of the panel here. It rises from 0 to 400 while fading
				// from 1 to 0, and it goes away with the panel.
				TweenPosition tp1 = resultTitle.AddComponent<TweenPosition>();
				if (tp1 != null)
				{
					tp1.from = Vector3.zero;
					tp1.to = new Vector3(0, 400, 0);
					tp1.duration = 0.5f;
					tp1.AddOnFinished(new EventDelegate(delegate()
					{
						DestroyImmediate(tp1);
					}));
				}
				
				TweenAlpha ta1 = resultTitle.AddComponent<TweenAlpha>();
				if (ta1 != null)
				{
					ta1.from = 1;
					ta1.to = 0;
					if (tp1 != null)
					{
						ta1.duration = tp1.duration;
						ta1.AddOnFinished(new EventDelegate(delegate()
						{
							Destroy(ta1);
						}));
					}
				}

            }

            
			
			
        }
		
	
	}
}
