using UnityEngine;

/// <summary>
/// Page with no behaviour of its own beyond UIPageBase.
/// </summary>
public class Main : UIPageBase
{
	// Use this for initialization
	void Start () 
	{

	}
}
