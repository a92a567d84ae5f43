/*
 * Walks this object along a fixed list of waypoints in UI Root local space and drops a PathPoint
 * marker every 25 units walked. Each marker is rotated to point along the direction of travel.
 * Start sets up the first marker and the walker. Update moves the walker, advances to the next
 * waypoint, adds up distance and spawns markers. Each marker's position and rotation is added as
 * C# source text to str1 and str2 and logged, so the output can be pasted as arrays.
 */
using UnityEngine;

public class PathPointTest : MonoBehaviour {
	Vector3[] path;
	int perDistance = 25;
	int perDrawDistance = 5;
	Vector3 prePos;
	bool toDraw;
	float speed = 200;

	void Start()
	{
		posArray = new Vector3[]{
			new Vector3(123,85,0),
			new Vector3(205,85,0),
			new Vector3(205,49,0),
			new Vector3(291,45,0),
			new Vector3(328,29,0),
			new Vector3(344,-16,0),
			new Vector3(291,-44,0),
			new Vector3(179,-65,0),
			new Vector3(123,-75,0),
			new Vector3(107,-186,0),
			new Vector3(303,-196,0),
			new Vector3(452,-165,0),
			new Vector3(452,-128,0),
			new Vector3(378,-120,0),
			new Vector3(378,-86,0),
			new Vector3(509,-75,0),
			new Vector3(502,0,0),
			new Vector3(474,105,0),
			new Vector3(556,112,0),
			new Vector3(631,106,0),
			new Vector3(664,45,0),
			new Vector3(704,57,0),
			new Vector3(767,57,0),
			new Vector3(823,45,0),
			new Vector3(876,45,0),
			new Vector3(872,61,0),
			new Vector3(931,61,0),
			new Vector3(983,-22,0),
			new Vector3(692,-28,0),
			new Vector3(783,-202,0),
			new Vector3(872,-202,0),
			new Vector3(915,-186,0),
			new Vector3(983,-202,0),
			new Vector3(1094,-188,0),
			new Vector3(1150,-144,0),
			new Vector3(1184,-65,0),
			new Vector3(1173,-16,0),
			new Vector3(1168,18,0),	
			new Vector3(1214,57,0),
			new Vector3(1157,89,0)
		};
		prePos = posArray[0];
		GameObject clone = (GameObject)GameObject.Instantiate(Resources.Load("UI/PVE/PathPoint"));
		clone.transform.parent = GameObject.Find("UI Root").transform;
		// Markers are placed at PVETools.AdjustPosition of a point, while the walker itself uses
		// raw waypoints. The logged marker positions are the adjusted ones.
		clone.transform.localPosition = PVETools.AdjustPosition(posArray[0]);
		clone.transform.localScale = new Vector3(1,1,1);
		Vector3 dir = posArray[1] - posArray[0];
		// Uses +z as forward and the travel direction as up, so the marker's up axis points along
		// the path in the XY plane.
		Quaternion rotation = Quaternion.LookRotation(new Vector3(0,0,1),dir);  
		clone.transform.localRotation = rotation;
		Debug.Log("first rotation : new Quaternion("+rotation.x + ", " + rotation.y + ", "+ rotation.z + ", " + rotation.w + ")");

		this.transform.parent = GameObject.Find("UI Root").transform;
		this.transform.localPosition = posArray[0];
		this.transform.localScale = new Vector3(1,1,1);

		prePosUpdate = posArray[0]; 
		nextPos = posArray[1];
		count = 1;
	}
	int count = 0;
	Vector3[] posArray; // 点集合
	Quaternion[] rotationArray; // 旋转向量
	Vector3 prePosUpdate;

	string str1 = string.Empty;
	string str2 = string.Empty;
	void Update ()
	{

		// MoveTowards never overshoots. At 200 units/s and a 0.016 s frame, a step is 3.2 units.
		this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, nextPos, Time.deltaTime * speed);
		// A waypoint counts as reached within 0.1 units, and the target then moves to the next
		// index.
		if (Vector3.Distance(this.transform.localPosition, nextPos) <= 0.1f && count < posArray.Length - 1)
		{
						count++;
						prePos = nextPos;
						// count stops at the last index of posArray, so once the last point
						// is reached the walker stays there.
						nextPos = posArray[count];
		}
	   
		// Adds up the distance moved each frame. prePosUpdate must be updated after this so the
		// next frame measures only its own movement.
		walked += Vector3.Distance(this.transform.localPosition, prePosUpdate);

		prePosUpdate = this.transform.localPosition;

		timeCounter += Time.deltaTime;
		// walked is reset to 0, so any distance past 25 is dropped. At 3.2 units a frame, a marker
		// appears every 8 frames (25.6 units).
		if (walked >= perDistance) 
		{
			GameObject clone = (GameObject)GameObject.Instantiate(Resources.Load("UI/PVE/PathPoint"));
			clone.transform.parent = GameObject.Find("UI Root").transform;
			clone.transform.localPosition = PVETools.AdjustPosition(this.transform.localPosition);
			clone.transform.localScale = new Vector3(1,1,1);
			// The direction is measured from the last waypoint reached, not from the previous
			// frame's position.
			Vector3 dir = this.transform.localPosition - prePos;
			Quaternion rotation = Quaternion.LookRotation(new Vector3(0,0,1),dir); 
			clone.transform.localRotation = rotation;

			// Both strings grow with every marker, and the full accumulated text is logged each
			// time.
			str1 += "new Vector3("+clone.transform.localPosition.x+"f, "+clone.transform.localPosition.y + "f, "+clone.transform.localPosition.z + "f),\n";
			str2 += "new Vector3("+clone.transform.localRotation.x+"f, "+clone.transform.localRotation.y + "f, "+clone.transform.localRotation.z + "f, " + clone.transform.localRotation.w +  "f),\n";

			Debug.Log(str1);
			Debug.Log(str2);

			walked = 0;
		}
		
	}
	float walked = 0;
	float timeCounter = 0;
	float perTimeCounter = 0;
	float perTime = 0.1f;
	Vector3 nextPos;
}
