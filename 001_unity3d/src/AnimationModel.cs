/*
 * Holds the settings of one page tween: its animation type, easing method, duration, delay, and
 * start and end vectors. UIPageBase keeps its first tween in one so it can replay it reversed.
 */
using UnityEngine;
public class AnimationModel
{
	private PageAnimationType _type;
	private UITweener.Method _method;
	private float _duration;
	private float _delay;
	private Vector3 _start;
	private Vector3 _end;
	
	public PageAnimationType type
	{
		set{ _type = value;}
		get {return _type;}
	}
	
	public UITweener.Method method
	{
		set{ _method = value;}
		get {return _method;}
	}
	
	public float duration
	{
		set{ _duration = value;}
		get {return _duration;}
	}
	
	public float delay
	{
		set{ _delay = value;}
		get {return _delay;}
	}
	
	public Vector3 start
	{
		set{ _start = value;}
		get {return _start;}
	}
	
	public Vector3 end
	{
		set{ _end = value;}
		get {return _end;}
	}
}
