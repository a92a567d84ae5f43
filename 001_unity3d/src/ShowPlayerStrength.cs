/*
 * Label that shows the player's combat power on enable and refreshes it on every build response
 * while enabled. The response's error and data are not used.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowPlayerStrength : MonoBehaviour 
{
	private UILabel label;

	void OnEnable()
	{
		label = GetComponent<UILabel> ();

		label.text = PackageAndBuildData.GetInstance ().CalcFight ().ToString ();

		Messenger.AddListener<NetWorkHttpError,List<UIBuildData>> (FWEventType.G2U_RespondBuild, UpdatePlayerStrength);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<NetWorkHttpError,List<UIBuildData>> (FWEventType.G2U_RespondBuild, UpdatePlayerStrength);
	}

	private void UpdatePlayerStrength(NetWorkHttpError error, List<UIBuildData> data)
	{
		label.text = PackageAndBuildData.GetInstance ().CalcFight ().ToString ();
	}
}
