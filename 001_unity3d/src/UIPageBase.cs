/*
 * A base for animated UI pages: it plays position, scale and alpha tweens by adding NGUI tween
 * components to its own object on demand. Each tween reports its end through a ClearTween* method
 * into CallBack. CallBack sends a one-shot SendMessage to eventReceiver, then calls
 * AnimationComplete, which destroys the tween components and clears the callback. _tweenStarts
 * lets CallBack see whether the handler started another tween, and _tempAnimationData keeps the
 * first tween so BackForAnimation can run it in reverse.
 */
using System;
using UnityEngine;
public class UIPageBase : MonoBehaviour
{		
	/// <summary>
	/// CallBack sends callBackMethod to eventReceiver, with callBackValue as its argument when that
	/// is not null, then clears all three.
	/// </summary>
	public GameObject eventReceiver = null;
	public String callBackMethod = "";
	public object callBackValue = null;
	/// <summary>
	/// This is set only by the first AddTweenAnimation call and is never cleared, not even by
	/// ClearTweenAnimation.
	/// </summary>
	AnimationModel _tempAnimationData = null;
	/// <summary>
	/// Each Add* tween method increments this; CallBack compares it before and after the user
	/// callback.
	/// </summary>
	int _tweenStarts = 0;
     //动画播放器
     TweenScale _animationScale;
     TweenPosition _animationPostion;
     TweenAlpha _animationAlpha;
    AnimationCurve _curveASC;
    AnimationCurve _curveDESC;

    /// <summary>
    /// This builds and caches two-key curves from (0,0) to (1,1). ASC starts at slope 2 and ends
    /// flat, so motion starts fast and settles; DESC is the mirror, starting flat and ending at
    /// slope 2, and BackForAnimation uses it.
    /// </summary>
    AnimationCurve GetCurveforOrder(CurveOrderType type){
        if (type == CurveOrderType.ASC) {
            if (_curveASC == null) {
                Keyframe[] keyframes =new Keyframe[2];
                keyframes[0]=new Keyframe(0,0);
                keyframes[0].inTangent=2;
                keyframes[0].outTangent=2;
                keyframes[0].tangentMode=0;
                
                keyframes[1]=new Keyframe(1,1);
                keyframes[1].inTangent=0;
                keyframes[1].outTangent=0;
                keyframes[1].tangentMode=0;
                _curveASC = new AnimationCurve(keyframes);
            }
            return _curveASC;
        }
        if (_curveDESC == null) {
            Keyframe[] keyframes =new Keyframe[2];
            keyframes[0]=new Keyframe(0,0);
            keyframes[0].inTangent=0;
            keyframes[0].outTangent=0;
            keyframes[0].tangentMode=0;
            
            keyframes[1]=new Keyframe(1,1);
            keyframes[1].inTangent=2;
            keyframes[1].outTangent=2;
            keyframes[1].tangentMode=0;
            
            _curveDESC = new AnimationCurve(keyframes);	
        }
        return _curveDESC;
    }

    /// <summary>
    /// This replays the recorded tween from end to start on the DESC curve, swapping each In easing
    /// with its Out partner; Linear and other methods are kept. The swap is written back to the
    /// record, so a second call swaps again. Nothing happens before the first AddTweenAnimation.
    /// </summary>
    public void BackForAnimation(float duration = 0.1f,float delay = 0.1f,UITweener.Method method = UITweener.Method.Linear)
    {
        if (_tempAnimationData!=null) {
            UITweener.Method curMethod = _tempAnimationData.method;
            switch(_tempAnimationData.method){
            case UITweener.Method.BounceIn:
                curMethod=UITweener.Method.BounceOut;
                break;
            case UITweener.Method.BounceOut:
                curMethod=UITweener.Method.BounceIn;
                break;
            case UITweener.Method.EaseIn:
                curMethod=UITweener.Method.EaseOut;
                break;
            case UITweener.Method.EaseOut:
                curMethod=UITweener.Method.EaseIn;
                break;
            }
            _tempAnimationData.method = curMethod;
            AddTweenAnimation(_tempAnimationData.type,_tempAnimationData.end,_tempAnimationData.start,_tempAnimationData.method,duration,delay,CurveOrderType.DESC);
        }

    }
	
	public void AddTweenAnimation (PageAnimationType type,Vector3 start,Vector3 end,UITweener.Method method = UITweener.Method.Linear,float duration = 0.3f,float delay = 0f,CurveOrderType curveOrderType = CurveOrderType.ASC) {
        if (_tempAnimationData == null) {
            _tempAnimationData = new AnimationModel();
            _tempAnimationData.type = type;
            _tempAnimationData.method = method;
            _tempAnimationData.delay = delay;
            _tempAnimationData.duration = duration;
            _tempAnimationData.start = start;
            _tempAnimationData.end = end;
        }

        // The kind of tween is chosen by the enum value's name: a name containing Pos plays a
        // position tween, else Scale, else Alpha. A name with none of these plays nothing, though
        // it may still be recorded above.
        if(type.ToString().Contains("Pos")){
            AddTweenPosition(start,end,method,duration,delay,curveOrderType);
        }else if(type.ToString().Contains("Scale")){
            AddTweenScale(start,end,method,duration,delay,curveOrderType);
		}else if(type.ToString().Contains("Alpha")) {
			AddTweenAlpha(start,end,method,duration,delay,curveOrderType);
		}
	}

    public void AddTweenAnimation(AnimationModel model){
        // This overload always plays on the ASC curve.
        AddTweenAnimation (model.type,model.start,model.end,model.method,model.duration,model.delay);
    }
	
	public void AddTweenPosition(Vector3 startPos,Vector3 endPos,UITweener.Method method = UITweener.Method.Linear,float duration = 0.3f, float delay = 0f,CurveOrderType curveOrderType = CurveOrderType.ASC) {
		// The count rises before playing, so CallBack can detect a tween started from inside a
		// callback.
		_tweenStarts++;
		// The object's existing TweenPosition is reused, so a second position tween overwrites the
		// settings of one still running.
		if(gameObject.GetComponent<TweenPosition>() == null)
		{
			gameObject.AddComponent<TweenPosition>();
		}
		_animationPostion = (TweenPosition)gameObject.GetComponent<TweenPosition>();
		if(_animationPostion != null)
		{
			_animationPostion.eventReceiver = this.gameObject;
			// The tween reports its end by calling this method on eventReceiver, which is this
			// object, and that leads into CallBack.
			_animationPostion.callWhenFinished = "ClearTweenPosition";
			_animationPostion.style = UITweener.Style.Once;
			_animationPostion.animationCurve = GetCurveforOrder(curveOrderType);
			_animationPostion.method = method;
			_animationPostion.delay = delay;
			_animationPostion.duration = duration;
			_animationPostion.from = startPos;
			_animationPostion.to = endPos;
			_animationPostion.Play(true);
		}
	}

    void CallBack(){
        // This snapshot is compared after the user callback has run.
        int starts = _tweenStarts;
        if (eventReceiver != null && !string.IsNullOrEmpty(callBackMethod)) {
            GameObject target = eventReceiver;
            object value = callBackValue;
            string message = callBackMethod;
            // The fields are cleared before sending, so the handler can register a new callback
            // without it being wiped.
            eventReceiver=null;
            callBackValue = null;
            callBackMethod = "";
            if(value != null){
                target.SendMessage(message,value);
            }else{
                target.SendMessage(message);
            }
        }
        // Runs even without a callback, so every finished tween removes all tween components,
        // unless the handler set a new callback or started a new tween.
        if (eventReceiver == null && starts == _tweenStarts) {
            AnimationComplete ();
        }
    }
	
	public void ClearTweenPosition()
	{
        CallBack ();
	}
	
	public void AddTweenScale(Vector3 startScale,Vector3 endScale, UITweener.Method method = UITweener.Method.Linear,float duration = 0.3f, float delay = 0f,CurveOrderType curveOrderType = CurveOrderType.ASC) {
		_tweenStarts++;
		if(gameObject.GetComponent<TweenScale>() == null)
		{
			gameObject.AddComponent<TweenScale>();	
		}
		_animationScale = (TweenScale)gameObject.GetComponent<TweenScale>();
		if(_animationScale != null)
		{
			_animationScale.eventReceiver = this.gameObject;
			_animationScale.callWhenFinished = "ClearTweenScale";
			_animationScale.style = UITweener.Style.Once;
			_animationScale.animationCurve = GetCurveforOrder(curveOrderType);
			_animationScale.method = method;
			_animationScale.delay = delay;
			_animationScale.duration = duration;
			_animationScale.from = startScale;
			_animationScale.to = endScale;
			_animationScale.Play(true);
		}
	}
	
	public void ClearTweenScale()
	{
        CallBack();	
	}
	
	public void AddTweenAlpha(Vector3 startAlpha,Vector3 endAlpha, UITweener.Method method = UITweener.Method.Linear, float duration = 0.3f, float delay = 0f,CurveOrderType curveOrderType = CurveOrderType.ASC) {
		_tweenStarts++;
		if(gameObject.GetComponent<TweenAlpha>() == null)
		{
			gameObject.AddComponent<TweenAlpha>();	
		}
		_animationAlpha = (TweenAlpha)gameObject.GetComponent<TweenAlpha>();
		if(_animationAlpha != null)
		{
			_animationAlpha.eventReceiver = this.gameObject;
			_animationAlpha.callWhenFinished = "ClearTweenAlpha";
			_animationAlpha.style = UITweener.Style.Once;
			_animationAlpha.animationCurve = GetCurveforOrder(curveOrderType);
			_animationAlpha.method = method;
			_animationAlpha.delay = delay;
			_animationAlpha.duration = duration;
			// Alpha reads only the x components: a start x of 0 and an end x of 1 fade from 0 to
			// 1.
			_animationAlpha.from = startAlpha.x;
			_animationAlpha.to = endAlpha.x;
			_animationAlpha.Play(true);
		}
	}
	
	public void ClearTweenAlpha()
	{
        CallBack();	
	}
	
	public void ClearTweenAnimation() {
		// This stops every coroutine this component runs, not just animation ones.
		StopAllCoroutines();
		// Unity's bool conversion is false for null or destroyed components, so only live tweens
		// are destroyed; Destroy takes effect at the end of the frame.
		if ((bool)_animationPostion)
		{
			Destroy(gameObject.GetComponent<TweenPosition>());
			_animationPostion = null;
		}
		if ((bool)_animationScale)
		{
			Destroy(gameObject.GetComponent<TweenScale>());
			_animationScale = null;
		}
		if ((bool)_animationAlpha)
		{
			Destroy(gameObject.GetComponent<TweenAlpha>());
			_animationAlpha = null;
		}
        eventReceiver=null;
        callBackValue = null;
        callBackMethod = "";
	}
	
	/// <summary>
	/// An override that skips the base call leaves the tween components and callback fields in
	/// place.
	/// </summary>
	public virtual void AnimationComplete()
	{
		ClearTweenAnimation();
	}
	
	/// <summary>
	/// The default ignores lock requests; pages that support locking override it.
	/// </summary>
	public virtual void LockedUI(bool bLock)
	{
		return;
	}

    /// <summary>
    /// This removes the whole page object, not only this component.
    /// </summary>
    public virtual void DestroySelf()
    {
		Destroy(gameObject);
    }
}
