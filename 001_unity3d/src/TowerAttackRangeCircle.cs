/*
 * Draws a ring of pointSprite clones with radius attackDistance around this object, tints them by
 * faction and spins the ring. ShowCircle destroys both template sprites when done, so a second
 * call has nothing to clone. ChangeColor finds the clones by the name "up", so it can retint the
 * ring later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TowerAttackRangeCircle : MonoBehaviour
{
	[SerializeField]
	private GameObject pointSprite;

	[SerializeField]
	private GameObject pointSpriteBg;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public Dictionary<int, GameObject> ShowCircle(float attackDistance, FWUIFactionColor color, int pointCount = 50)
	{
		// Angle step in degrees: 50 points give 7.2°.
		float num = 360f / (float)pointCount;
		Dictionary<int, GameObject> dictionary = new Dictionary<int, GameObject>();
		for (int i = 0; i < pointCount; i++)
		{
			// 0.017453292 converts degrees to radians. Sine for x and cosine for y put point 0 at
			// the top (0, r) and advance clockwise, so with 50 points point 25 sits at (0, -r).
			float x = attackDistance * Mathf.Sin(0.017453292f * (float)i * num);
			float y = attackDistance * Mathf.Cos(0.017453292f * (float)i * num);
			GameObject gameObject = UnityEngine.Object.Instantiate(this.pointSprite) as GameObject;
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(x, y);
			gameObject.name = "up";
			// A z rotation of -i times the step turns each point to follow the ring.
			gameObject.transform.localEulerAngles = new Vector3(0f, 0f, (float)(-(float)i) * num);
			dictionary.Add(i, gameObject);
		}
		this.ChangeColor(color);
		TweenRotation tweenRotation = base.gameObject.AddComponent<TweenRotation>();
		// One full turn about z every 300 s, looping, with a fixed 41.41° tilt about x.
		tweenRotation.duration = 300f;
		tweenRotation.from = new Vector3(41.41f, 0f, 0f);
		tweenRotation.to = new Vector3(41.41f, 0f, 360f);
		tweenRotation.style = UITweener.Style.Loop;
		tweenRotation.ignoreTimeScale = false;
		UnityEngine.Object.Destroy(this.pointSpriteBg);
		UnityEngine.Object.Destroy(this.pointSprite);
		return dictionary;
	}

	public void ChangeColor(FWUIFactionColor fcolor)
	{
		// Colours not listed stay white.
		Color color = new Color(1f, 1f, 1f, 1f);
		switch (fcolor)
		{
		case FWUIFactionColor.Blue:
			color = new Color(0.227450982f, 0.929411769f, 1f);
			break;
		case FWUIFactionColor.Red:
			color = new Color(1f, 0.196078435f, 0.196078435f);
			break;
		case FWUIFactionColor.Green:
			color = new Color(0.227450982f, 1f, 0.270588249f);
			break;
		case FWUIFactionColor.Yellow:
			color = new Color(1f, 0.9254902f, 0.2509804f);
			break;
		}
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>();
		Transform[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Transform transform = array[i];
			if (transform.gameObject.name == "up")
			{
				transform.GetComponent<tk2dSprite>().color = color;
				transform.GetComponent<tk2dSprite>().scale = new Vector3(0.75f, 0.75f, 1f);
			}
		}
	}
}
