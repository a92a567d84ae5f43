/*
 * Receives JSON callback strings, turns them into CallBackData and rebroadcasts them as typed
 * Messenger events. onActionCallback checks the message, DealResponseData picks the event by the
 * "action" code, and ParsePlatformData builds the payload. That payload is a PurchaseInfo for
 * payments, a QQExtendData for authorization, or a PersonInfo list otherwise. parseQQExtendData
 * uses the same parser to get authorization data straight from a string, and no state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;

using MiniJSON;

using UnityEngine;
using com.xd.FieldWarsEnterprise.msdk.unity3d;

public class UnityMSDK : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Logs.Log(this, "Start", LogLevel.NORMAL);
		// A wrong GameObject name is only logged; Start neither renames it nor stops.
		if (!gameObject.name.Equals("MSDKContainer")) {
			Debug.LogError("Why do you change the name?");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void dealError() {
		CallBackData data = new CallBackData();
	}
	/// <summary>
	/// On action callback.
	/// </summary>
	/// <param name="message">Message.</param>
	public void onActionCallback(String message) {
		// A null message, or JSON that is not a non-empty object, ends here, so nothing is
		// broadcast for it.
		if (message == null) {
			dealError();
			return;
		}
		Dictionary<string, object> jsonObjects = Json.Deserialize(message) as Dictionary<string, object>;

		if (jsonObjects == null || jsonObjects.Count <= 0) {
			dealError();
			return;
		}

		DealResponseData(jsonObjects);
	}

	public QQExtendData parseQQExtendData(String result) { 
		Dictionary<string, object> jsonObjects = Json.Deserialize(result) as Dictionary<string, object>;
		// Invalid or empty JSON returns null before any parsing.
		if (jsonObjects == null || jsonObjects.Count <= 0) {
			return null;
		}
		
		CallBackData data = ParsePlatformData(jsonObjects);


		// Every non-authorization action carries a List<PersonInfo> in data, so this conversion
		// yields null for those actions.
		QQExtendData gameFriendList = data.data as QQExtendData;


		return gameFriendList;
	}
	
	private void DealResponseData(Dictionary<string, object> jsonObjects) {
		// A missing "action" key maps to 0; ParsePlatformData reads the same key again on its own.
		PlatformAction action = (PlatformAction)(jsonObjects.ContainsKey("action") ? int.Parse(jsonObjects["action"].ToString()) : 0);
		
		CallBackData data = ParsePlatformData(jsonObjects);
		
		PlatformType platform = data.platform;
		// ACTION_AUTH, which ParsePlatformData also parses, has no case here, so like ACTION_OTHER
		// it reaches default and broadcasts nothing.
		switch(action) {

		case PlatformAction.ACTION_AUTHORIZING:

			// For this action ParsePlatformData stores only a QQExtendData or null, so the direct
			// cast matches; a failed authorization broadcasts null.
			QQExtendData gameFriendList = data.data == null ? null : (QQExtendData)data.data;
			 
			Messenger.Broadcast<CallBackStatus, PlatformType, QQExtendData>(FWEventType.N2G_MSDK_RespondAuthorize, data.status, platform, gameFriendList);
			break;
		case PlatformAction.ACTION_USER_INFOR:
			// Here data is the list built by ParsePlatformData, which is empty rather than null
			// when "list" is missing.
			Messenger.Broadcast<CallBackStatus, PlatformType, List<PersonInfo>>(FWEventType.N2G_MSDK_RespondUserInfo, data.status, platform, data.data as List<PersonInfo>);
			break;
		case PlatformAction.ACTION_GAME_FRIENDS_INFO:

			Messenger.Broadcast<CallBackStatus, PlatformType, List<PersonInfo>>(FWEventType.N2G_MSDK_RespondFriendList, data.status, platform, data.data as List<PersonInfo>);
			break;
		case PlatformAction.ACTION_SHARE:
			Messenger.Broadcast<CallBackStatus, PlatformType>(FWEventType.M2U_MSDK_Share, data.status, platform);
			break;
		case PlatformAction.ACTION_PAY:


			// Null when the message carried no "payResult" object.
			PurchaseInfo purchaseInfo = data.data == null ? null : (PurchaseInfo)data.data;
			Messenger.Broadcast<CallBackStatus, PlatformType, PurchaseInfo>(FWEventType.M2U_MSDK_Purchase, data.status, platform, purchaseInfo);
			
			break;
		case PlatformAction.ACTION_NEED_LOGIN:
			// Only the platform is passed on; status and data are dropped.
			Messenger.Broadcast<PlatformType>(FWEventType.U2G_Logout, platform);
			break;
		case PlatformAction.ACTION_OTHER:
			break;
		default:
			break;
		}
	}
	
	private CallBackData ParsePlatformData(Dictionary<string, object> jsonObjects) {
		// A missing "status" counts as STATUS_FAILED, while a missing platform or action falls
		// back to 0. Each present value goes through ToString and int.Parse, so a JSON number 3
		// becomes "3" and then 3, and text that is not an integer throws FormatException.
		CallBackStatus status = (CallBackStatus)(jsonObjects.ContainsKey("status") ? int.Parse(jsonObjects["status"].ToString()) : (int)CallBackStatus.STATUS_FAILED);
		PlatformType platform = (PlatformType)(jsonObjects.ContainsKey("platform") ? int.Parse(jsonObjects["platform"].ToString()) : 0);
		PlatformAction action = (PlatformAction)(jsonObjects.ContainsKey("action") ? int.Parse(jsonObjects["action"].ToString()) : 0);
		
		if (action == PlatformAction.ACTION_PAY) {//充值
			
			// A "payResult" that is absent or not a JSON object leaves purchaseInfo null; absent
			// fields inside it default to 0.
			Dictionary<string, object> payResult = jsonObjects.ContainsKey("payResult") ? jsonObjects["payResult"] as Dictionary<string, object> : null;
			PurchaseInfo purchaseInfo = null;
			if (payResult != null) {
				purchaseInfo = new PurchaseInfo();
				purchaseInfo.saveNum = payResult.ContainsKey("saveNum") ? int.Parse(payResult["saveNum"].ToString()) : 0;//充了多少钻石
				purchaseInfo.payChannel = payResult.ContainsKey("payChannel") ? int.Parse(payResult["payChannel"].ToString()) : 0;//充值渠道
				purchaseInfo.providerState = payResult.ContainsKey("providerState") ? int.Parse(payResult["providerState"].ToString()) : 0;//提供商的状态/错误
			}
			
			CallBackData result = new CallBackData(platform, action, status, purchaseInfo);
			return result;
		} else if (action == PlatformAction.ACTION_AUTHORIZING || action == PlatformAction.ACTION_AUTH) {
			
			QQExtendData extendData = null;
			// "extend" is read only on success, so any other status passes null data; missing keys
			// inside it become string.Empty.
			if (status == CallBackStatus.STATUS_SUCCESS ) {
				Dictionary<string, object> extend = jsonObjects.ContainsKey("extend") ? jsonObjects["extend"] as Dictionary<string, object> : null;
				if (extend != null) {
					extendData = new QQExtendData();
					extendData.openID = extend.ContainsKey("openID") ? extend["openID"].ToString() : string.Empty;
					extendData.openKey = extend.ContainsKey("openKey") ? extend["openKey"].ToString() : string.Empty;
					extendData.pf = extend.ContainsKey("pf") ? extend["pf"].ToString() : string.Empty;
					extendData.pfKey = extend.ContainsKey("pfKey") ? extend["pfKey"].ToString() : string.Empty;
					extendData.payToken = extend.ContainsKey("payToken") ? extend["payToken"].ToString() : string.Empty;
					extendData.zoneID = extend.ContainsKey("zoneID") ? extend["zoneID"].ToString() : string.Empty;
				}
			} 
			
			CallBackData result = new CallBackData(platform, action, status, extendData);
			return result;
			
		} else {
			
			List<PersonInfo> personInfos = new List<PersonInfo>();
			// Entries that are null or not JSON objects are skipped, so the result can be shorter
			// than the array; the keys "id" and "nic" fill openID and nicName.
			List<System.Object> personInfoObjs = jsonObjects.ContainsKey("list") ? jsonObjects["list"] as List<System.Object> : null;
			if (personInfoObjs != null) {
				foreach(System.Object obj in personInfoObjs) {
					if (obj != null) {
						Dictionary<string, object> person = obj as Dictionary<string, object>;
						if (person != null) {
							PersonInfo personInfo = new PersonInfo();
							personInfo.avatarLarge = person.ContainsKey("avatarLarge") ? person["avatarLarge"].ToString() : string.Empty;
							personInfo.avatarMiddle = person.ContainsKey("avatarMiddle") ? person["avatarMiddle"].ToString() : string.Empty;
							personInfo.avatarSmall = person.ContainsKey("avatarSmall") ? person["avatarSmall"].ToString() : string.Empty;
							personInfo.openID = person.ContainsKey("id") ? person["id"].ToString() : string.Empty;
							personInfo.nicName = person.ContainsKey("nic") ? person["nic"].ToString() : string.Empty;
							personInfo.gender = person.ContainsKey("gender") ? person["gender"].ToString() : string.Empty;
							
							personInfos.Add(personInfo);
						}
					}
				}
			}
			
			CallBackData result = new CallBackData(platform, action, status, personInfos);
			return result;
		}
	}
}
