/*
 * Holds GameObjects assigned in the Inspector for the stage visuals of several building kinds:
 * smithy, attack tower, camp, a second camp set, and rune markers and effects. ReSetState switches
 * every one of them off. Every field must be assigned in the Inspector; an empty one makes
 * ReSetState throw a NullReferenceException at that call and leaves the objects after it
 * untouched.
 */
using UnityEngine;

public class TopAnimation : MonoBehaviour {

	/// <summary>
	/// Smithy stages 1 to 5, each with a normal and a gray variant.
	/// </summary>
	public GameObject smithyStage1Normal;
	public GameObject smithyStage1Gray;
	public GameObject smithyStage2Normal;
	public GameObject smithyStage2Gray;
	public GameObject smithyStage3Normal;
	public GameObject smithyStage3Gray;
	public GameObject smithyStage4Normal;
	public GameObject smithyStage4Gray;
	public GameObject smithyStage5Normal;
	public GameObject smithyStage5Gray;

	/// <summary>
	/// Attack tower stages use the same normal and gray pairing as the smithy.
	/// </summary>
	public GameObject attackTowerStage1Normal;
	public GameObject attackTowerStage1Gray;
	public GameObject attackTowerStage2Normal;
	public GameObject attackTowerStage2Gray;
	public GameObject attackTowerStage3Normal;
	public GameObject attackTowerStage3Gray;
	public GameObject attackTowerStage4Normal;
	public GameObject attackTowerStage4Gray;
	public GameObject attackTowerStage5Normal;
	public GameObject attackTowerStage5Gray;

	/// <summary>
	/// Camp stages; only stage 4 has colour variants (blue, yellow, red, green, gray).
	/// </summary>
	public GameObject campStage5;
	public GameObject campStage4blue;
	public GameObject campStage4yellow;
	public GameObject campStage4red;
	public GameObject campStage4green;
	public GameObject campStage4gray;
	public GameObject campStage3;
	public GameObject campStage2;
	public GameObject campStage1;

	/// <summary>
	/// Rune start and stop objects, plus one effect object for each buff kind.
	/// </summary>
	public GameObject runeStart;
	public GameObject runeStop;
	public GameObject runeFXAttack;
	public GameObject runeFXdefense;
	public GameObject runeFXspeed;
	public GameObject runeFXproductiom;

	public GameObject campP2Stage1;
	public GameObject campP2Stage2;
	public GameObject campP2Stage3;
	/// <summary>
	/// Unity serializes fields by name, so renaming campP2Satge4 or runeFXproductiom drops the
	/// Inspector assignment unless FormerlySerializedAs is added.
	/// </summary>
	public GameObject campP2Satge4;
	/// <summary>
	/// Stage 5 of this set has colour variants, including a colourless one.
	/// </summary>
	public GameObject campP2Stage5_blue;
	public GameObject campP2Stage5_colorless;
	public GameObject campP2Stage5_green;
	public GameObject campP2Stage5_red;
	public GameObject campP2Stage5_yellow;
	public GameObject campP2Stage6;
	/// <summary>
	/// Deactivates all 45 fields. The order does not change the end state, but it decides which
	/// objects are already off if an unassigned field throws partway through.
	/// </summary>
	public void   ReSetState(){
		smithyStage1Normal.SetActive (false);
		smithyStage1Gray.SetActive (false);
		attackTowerStage1Normal.SetActive (false);
		attackTowerStage1Gray.SetActive (false);

		campStage5.SetActive (false);
		campStage4blue.SetActive (false);
		campStage4yellow.SetActive (false);
		campStage4red.SetActive (false);
		campStage4green.SetActive (false);
		campStage4gray.SetActive (false);
		campStage3.SetActive (false);
		campStage2.SetActive (false);
		campStage1.SetActive (false);

		smithyStage2Normal.SetActive (false);
		smithyStage2Gray.SetActive (false);
		smithyStage3Normal.SetActive (false);
		smithyStage3Gray.SetActive (false);
		smithyStage4Normal.SetActive (false);
		smithyStage4Gray.SetActive (false);
		smithyStage5Normal.SetActive (false);
		smithyStage5Gray.SetActive (false);

		attackTowerStage2Normal.SetActive (false);
		attackTowerStage2Gray.SetActive (false);
		attackTowerStage3Normal.SetActive (false);
		attackTowerStage3Gray.SetActive (false);
		attackTowerStage4Normal.SetActive (false);
		attackTowerStage4Gray.SetActive (false);
		attackTowerStage5Normal.SetActive (false);
		attackTowerStage5Gray.SetActive (false);


		runeStart.SetActive (false);
		runeStop.SetActive (false);
		runeFXAttack.SetActive (false);
		runeFXdefense.SetActive (false);
		runeFXproductiom.SetActive (false);
		runeFXspeed.SetActive (false);

		campP2Stage1.SetActive (false);
		campP2Stage2.SetActive (false);
		campP2Stage3.SetActive (false);
		campP2Satge4.SetActive (false);
		campP2Stage5_blue.SetActive (false);
		campP2Stage5_colorless.SetActive (false);
		campP2Stage5_green.SetActive (false);
		campP2Stage5_red.SetActive (false);
		campP2Stage5_yellow.SetActive (false);
		campP2Stage6.SetActive (false);

	}

}
