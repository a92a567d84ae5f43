/*
 * Shows a 3, 2, 1, go countdown over the UI and then runs a callback. Show creates the panel under
 * UI Root only when none exists, and keeps it in a static field. The panel's Start begins
 * StartCount, which masks the screen and animates each sprite. It then clears the static field,
 * calls the callback, removes the mask and destroys the panel.
 */
using UnityEngine;
using System.Collections;

public delegate void CounDownCallBack ();

public class CountDownMgr : MonoBehaviour {

	private static GameObject _countDownMgr = null;

	private static float _numberTweenTime = 0.8f;
	private static float _numberNotTweenTime = 0.2f;
	private static float _numberCountinueTime = 1.0f;
	private static float _goShowTime = 0.5f;
	private UISprite _countSprite;
	private static Vector3 _scaleFrom = Vector3.one;
	private static Vector3 _scaleTo = Vector3.one * 1.3f;
	
	private static System.Action _callBack;
	
	public static void Show(System.Action callBcak)
	{
		// While a countdown panel exists, further calls are ignored, and so are their callbacks.
		if (_countDownMgr == null) {

			_countDownMgr = (GameObject) Instantiate(Resources.Load("UI/CountDown/CountDownPanel"));
			_countDownMgr.transform.parent = GameObject.Find("UI Root").transform;
			_countDownMgr.transform.localScale = Vector3.one;
			_countDownMgr.GetComponent<UIPanel>().depth = 16;
			_callBack = callBcak;
		}

	}

	// Use this for initialization
	void Start () {
		_countSprite = transform.FindChild("CountDown").GetComponent<UISprite>();

		StartCoroutine("StartCount");
	}


	IEnumerator StartCount(){

		// Depth 14 places the mask below the panel, which Show set to depth 16.
		MaskLayer.showWithDepth(GameObject.Find("UI Root"),14,false);

		for (int i = 3; i >= 1; i--) {

			TweenScale ts = _countSprite.gameObject.AddComponent<TweenScale>();
			ts.from = _scaleFrom;
			ts.to = _scaleTo;
			ts.duration = _numberTweenTime;
			
			_countSprite.spriteName = "countdown_" + i;
			_countSprite.MakePixelPerfect();

            EventDelegate.Add(ts.onFinished, () => {
                _countSprite.transform.localScale = Vector3.zero;
            });

			Destroy(ts, _numberTweenTime);

            AudioController.Play("CountDown");

			// Each number lasts 0.8 + 0.2 = 1.0 second, and its tween is destroyed after 0.8
			// seconds, so only one TweenScale sits on the sprite at a time. With the 0.5 second
			// go, the whole sequence takes about 3.5 seconds.
			yield return new WaitForSeconds(_numberTweenTime + _numberNotTweenTime);
		}

        AudioController.Play("CountDownCompleted");

		TweenScale ts1 = _countSprite.gameObject.AddComponent<TweenScale>();
		ts1.from = _scaleFrom;
		ts1.to = _scaleTo;
		ts1.duration = _goShowTime;
		
		_countSprite.spriteName = "countdown_go";
		_countSprite.MakePixelPerfect();
		
		EventDelegate.Add(ts1.onFinished, () => {
		    _countSprite.transform.localScale = Vector3.zero;
		});
		
		Destroy(ts1, _goShowTime);

		yield return new WaitForSeconds(_goShowTime);

		// Cleared before the callback runs, so the callback itself can start a new countdown.
		_countDownMgr = null;
		if (null != _callBack) {
			
			_callBack ();
		}
		MaskLayer.remove();
		Destroy(gameObject);

	}
}
