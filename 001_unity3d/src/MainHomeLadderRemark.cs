/*
 * Component whose constructor and click handler both have empty bodies.
 */
using UnityEngine;

public class MainHomeLadderRemark : MonoBehaviour {
	
	public MainHomeLadderRemark () {
	
	}
	
	void OnClick () {
	
	}
}
