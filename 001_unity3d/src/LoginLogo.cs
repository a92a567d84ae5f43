/*
 * Drives the login splash. Show either displays a loading sprite for an authorised user, or
 * enables the loginbtn_qq and loginbtn_wx buttons, each of which broadcasts an authorize request
 * with its bind type. Remove fades in a mask, opens the name panel or runs the PVE level check
 * after one second, and then destroys the logo.
 */
using UnityEngine;

public class LoginLogo : MonoBehaviour
{

    public void Show(bool hasAuthorised )
    {
        UISprite startGame = transform.FindChild("loginbtn_qq").GetComponent<UISprite>();
		UISprite btnbg = transform.FindChild("loginbtn_qq/btnbg").GetComponent<UISprite>();
		UISprite loading = transform.FindChild("loading").GetComponent<UISprite>();

		UISprite startGame_wx = transform.FindChild("loginbtn_wx").GetComponent<UISprite>();
		UISprite btnbg_wx = transform.FindChild("loginbtn_wx/btnbg").GetComponent<UISprite>();

        // Authorised users see only the loading sprite; both login buttons and their backgrounds
        // are hidden.
        if(hasAuthorised)
        {
			loading.gameObject.SetActive(true);
			btnbg.gameObject.SetActive(false);
			startGame.gameObject.SetActive(false);

			btnbg_wx.gameObject.SetActive(false);
			startGame_wx.gameObject.SetActive(false);

        }
        else
        {
			loading.gameObject.SetActive(false);
			btnbg.spriteName = "Sprite_Login_QQ";
			btnbg_wx.spriteName = "Sprite_Login_Weixin";
			// Colliders are re-enabled so the buttons take clicks. Each click disables only its
			// own collider, blocking repeat requests while loading shows.
			startGame.collider.enabled = true;
			startGame_wx.collider.enabled = true;
			
			UIEventListener.Get(startGame.gameObject).onClick=delegate(GameObject go)
			{
				loading.gameObject.SetActive(true);
				startGame.collider.enabled = false;

				Messenger.Broadcast(FWEventType.U2G_MSDK_RequestAuthorize, FWUIBindType.QQ);
			};
			
			UIEventListener.Get(startGame_wx.gameObject).onClick=delegate(GameObject go)
			{
				loading.gameObject.SetActive(true);
				startGame_wx.collider.enabled = false;
				Messenger.Broadcast(FWEventType.U2G_MSDK_RequestAuthorize, FWUIBindType.WX);
				
			};
        }
    }

    public void Remove(System.Action callback = null)
    {
        // Timeline from the call: the mask alpha tweens from 0 to 1 over 1 s and then runs
        // callback. showGetName runs at 1 s, and the logo is destroyed at 1.5 s.
        TweenAlpha tA = transform.FindChild("mask").gameObject.AddComponent<TweenAlpha>();
        tA.from = 0;
        tA.to = 1;
        tA.duration = 1;
		tA.AddOnFinished (new EventDelegate(() => {
			if (callback != null)
				callback();
		}));
        this.Invoke("showGetName",1f);

        Destroy(this.gameObject, 1.5f);
    }

	private void showGetName()
	{
        // With AI_MODE 1, neither the name panel nor the PVE check runs.
        if(GlobalConfig.AI_MODE==1)
        {
            return;
        }

		// A changedName of 0 opens GetNamePanel under UI Root at zero position and unit scale; any
		// other value goes straight to PVETools.CheckPveLevelProcess.
		if (FWUserManager.GetInstance().SelfData.changedName == 0) {
			UnityEngine.Object fontObject = Resources.Load("UI/GetName/GetNamePanel");
			
			GameObject mask = Instantiate(fontObject) as GameObject;
			if (mask != null) {
				mask.name = "GetNamePanel";
				mask.transform.parent = GameObject.Find("UI Root").transform;
				mask.transform.localPosition = Vector3.zero;
				mask.transform.localScale = Vector3.one;
			}
		} else {
			PVETools.CheckPveLevelProcess();
		}
	}
}
