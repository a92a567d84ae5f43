using UnityEngine;
using System.Collections;

public class TimerHandle : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// 用协程 实现延迟等待
	/// </summary>
	/// <param name="waitSecs"></param>
	/// <returns></returns>
	public static IEnumerator WaitAndPrint(float waitSecs)
	{

		if (waitSecs < 0)
		{
			waitSecs = 0;
		}
		yield return new WaitForSeconds(waitSecs);
	}
}
