/*
 * Plays a one-line NPC dialogue about adjusting the dispatch ratio. It then hides and destroys the
 * NPC, saves the dispatch bar guide status and runs the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FWNewbieGuideOfDispatchBar : FWNewbieGuideBase
{
	public FWNewbieGuideOfDispatchBar ()
	{
	}
	
	
	/// <summary>
	/// Starts the guide.
	/// </summary>
	/// <param name="guideCompleted">Guide completed.</param>
	public void StartGuide (Action guideCompleted)
	{
		IFWNpc npcManager = FWNewbieGuideBase.guideNpc;
		
		// 使动画timescale颗粒化
		SkeletonAnimation[] sks = UnityEngine.Object.FindObjectsOfType<SkeletonAnimation> ();
		if (sks != null) {
			foreach(SkeletonAnimation item in sks) {
				item.timeScaleType = SkeletonAnimation.TimeScaleType.RealTimeScale;
			}
		}
		
		npcManager.ShowNpc (delegate {
			npcManager.NpcTalk ("[000000]真是敏锐的观察力！[-]", true, delegate {
				List<string> strings = new List<string> ();
				strings.Add ("[000000]你现在可以调整你的出兵比例了。[-]");
				
				StartCoroutine (ShowMessages (strings, delegate {
					FWNewbieGuideBase.guideNpc.HideNpc (delegate {
						FWNewbieGuideBase.guideNpc.DestroySelf ();
						FWPlayerPrefs.SetNewbieGuideofDispatchBarStatus (true);
						
						if (guideCompleted != null) {
							guideCompleted ();
						}
					});
				}));
			});
		});
	}
}
