/*
 * Sends one HTTP request per component instance through Unity's WWW API and reports the outcome
 * through delegate fields, one per request type. SendRequest picks an endpoint for the given
 * FWHTTPRequestType, builds a form dictionary from the caller's param, and starts either the Post
 * or the Get coroutine. Each coroutine waits for the response and invokes the matching delegate
 * with the body, the bytes, a failure marker or a bool. It then destroys the host GameObject.
 * Callers set the delegate fields they need and then call SendRequest on a fresh instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FWHttpController1 : MonoBehaviour {

    /// <summary>
    /// Requires a GameObject named GameController that carries a GameController component. Without
    /// it the method returns before any coroutine starts, so no delegate fires and this object is
    /// not destroyed. Cases that read param need a non-null param holding every key they index, or
    /// the indexer throws before a request starts. Request types with no case fall to default and
    /// do nothing.
    /// </summary>
    public void SendRequest (FWHTTPRequestType requestType, Dictionary<string, object> param = null, string taskId = "", Hashtable header = null) {
        GameObject obj = GameObject.Find ("GameController");
        if (obj == null || obj.GetComponent<GameController> () == null) {
            return;
        }
        
        bool isDebug = obj.GetComponent<GameController> ()._bDebug;

        Dictionary<string, object> HttpPost = new Dictionary<string, object>();
        switch (requestType) {
            case FWHTTPRequestType.PVEStatistics:
                HttpPost.Add("how", "post_points_info");
                // The value is passed through untyped. Post only sends string, int and byte[]
                // values, so a value of any other type is silently left out of the form.
                HttpPost.Add("points_info", param[ "points_info" ]);
                StartCoroutine (Post ("https://game-api.example/interactive.php", HttpPost, requestType, taskId, header));
                break;
            case FWHTTPRequestType.PVELevelRank:
                HttpPost.Add("how", "get_the_point_rank");
                HttpPost.Add("uid_s", param["uid_s"]);
                HttpPost.Add("the_point", param["the_point"]);
                StartCoroutine (Post ("https://game-api.example/interactive.php", HttpPost, requestType, taskId, header));
                break;
            case FWHTTPRequestType.AppUpgrade:
                // No fields are added, so Post falls back to its placeholder field and the body is
                // never empty.
                StartCoroutine (Post ("https://game-api.example/version_file.dat", HttpPost, requestType, taskId, header));
                break;
            case FWHTTPRequestType.GlobalConfig:
                StartCoroutine (Get ("https://maps.example/config.lua", requestType, taskId));
                break;
			case FWHTTPRequestType.EquipmentConfig:
                StartCoroutine (Get ("https://maps.example/config_equipment.lua", requestType, taskId));
                break;
            case FWHTTPRequestType.PVEFriendsRank:
                HttpPost.Add ("how", "get_my_friends_the_point_rank");
                HttpPost.Add ("uid_s", param ["uid_s"]);
                HttpPost.Add ("the_point", param ["the_point"]);
                StartCoroutine (Post ("https://game-api.example/interactive.php", HttpPost, requestType, taskId, header));
                break;
            case FWHTTPRequestType.WeiboAvatar:
                // The URL comes from param. A missing key throws KeyNotFoundException and a null
                // value throws on ToString.
                StartCoroutine (Get (param ["url"].ToString () , requestType, taskId));
                break;
            case FWHTTPRequestType.UploadWeiboAvatar:
                // param itself becomes the form, so the caller supplies the upload fields
                // directly. byte[] values are attached as binary data rather than text fields.
                StartCoroutine (Post ("http://files.example/upload", param, requestType, taskId, header));
                break;
            case FWHTTPRequestType.GetWeiboAvatarFromJYServer:
                // A direct cast: a non-string FileID throws InvalidCastException, and a null one
                // concatenates as an empty string. The body is the empty HttpPost, which Post
                // replaces with its placeholder field.
                string FileID = (string)param["FileID"];
                StartCoroutine (Post ("http://storage.example/" + FileID, HttpPost, requestType, taskId, header)); 
                break;
            case FWHTTPRequestType.IAP:
                // All five keys must be present. quantity reaches the form only as an int or a
                // string; for example, a boxed long 3 would be dropped.
                HttpPost.Add("how", "buy_verify");
                HttpPost.Add("uid_s", param["uid_s"]);
                HttpPost.Add("receipt_id", param["receipt_id"]);
                HttpPost.Add("product_id", param["product_id"]);
                HttpPost.Add("quantity", param["quantity"]);
                HttpPost.Add("transaction_id", param["transaction_id"]);
                StartCoroutine (Post ("https://game-api.example/interactive.php", HttpPost, requestType, taskId, header));
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Builds a WWWForm from post, merges the caller's headers over the form's own, sends the form,
    /// then dispatches the result by requestType. The yield on the WWW object resumes only when the
    /// transfer has finished.
    /// </summary>
    IEnumerator Post (string url, Dictionary<string, object> post, FWHTTPRequestType requestType, string taskId, Hashtable header = null) {
        WWWForm form = new WWWForm();
        if( post != null && post.Count > 0 ){
            foreach (KeyValuePair<string, object> kv in post) {
                // Null values, and values that are not byte[], string or int, are skipped without
                // error. For example, {"quantity": 3} is sent, while {"quantity": 3L} is not.
                if( kv.Value != null ){
                    if(kv.Value is byte[] ){
                        form.AddBinaryData(kv.Key, (byte[])kv.Value);
                    }
                    else if(kv.Value is string) {
                        form.AddField(kv.Key, (string)kv.Value);
                    }
                    else if(kv.Value is int) {
                        form.AddField(kv.Key, (int)kv.Value);
                    }
                }
            }
        }else{
            form.AddField( "CannotBeZeroSize","CannotBeZeroSize" ); //WWW的bug，目前已知表单内有数据时可以发送空数据
        }
        // Body and headers are read only after the last field is added, so that the headers match
        // the encoded body.
        byte[] rawData = form.data;
        Hashtable headers = form.headers;
        // Caller headers take precedence: an entry with an existing key replaces the form's value,
        // and a new key is appended.
        if (header != null) {
            foreach (DictionaryEntry entry in header) {
                if (headers.ContainsKey (entry.Key)) {
                    headers [entry.Key] = entry.Value;
                } else {
                    headers.Add (entry.Key, entry.Value);
                }
            }
        }
        WWW www = new WWW(url, rawData, headers);
        yield return www;

        // A transport or HTTP error lands here. Rank, statistics and upgrade delegates receive the
        // literal "HttpRequestError". The equipment-config and upload delegates receive an empty
        // string, the avatar-download delegate receives null, and IAP receives false. Listeners
        // must therefore test for these markers.
        if (www.error != null) {
            Logs.Log ("HttpRequest Error!" + requestType + " Error is " + www.error, LogLevel.NORMAL);
			switch (requestType) {
			case FWHTTPRequestType.PVELevelRank:
				if (onRequestLevelRankCompleted != null) {
					onRequestLevelRankCompleted (taskId, "HttpRequestError");
				}
				break;
			case FWHTTPRequestType.PVEStatistics:
				if (onRequestPVEStatisticsCompleted != null) {
					onRequestPVEStatisticsCompleted (taskId, "HttpRequestError");
				}
				break;
			case FWHTTPRequestType.AppUpgrade:
				if (onRequestAppUpgradeCompleted != null) {
					onRequestAppUpgradeCompleted ("HttpRequestError");
				}
				break;
			case FWHTTPRequestType.EquipmentConfig:
				if (onRequestEquipmentConfigCompleted != null) {
					onRequestEquipmentConfigCompleted (string.Empty);
				}
				break;
			case FWHTTPRequestType.PVEFriendsRank:
				if (onRequestPVEFriendsRankCompleted != null) {
					onRequestPVEFriendsRankCompleted (taskId, "HttpRequestError");
				}
				break;
            case FWHTTPRequestType.UploadWeiboAvatar:
                if (onRequestUploadWeiboAvatarCompleted != null) {
                    onRequestUploadWeiboAvatarCompleted (string.Empty);
                }
                break;
            case FWHTTPRequestType.GetWeiboAvatarFromJYServer:
                if (onRequestGetWeiboAvatarFromJYServerCompleted != null) {
                    onRequestGetWeiboAvatarFromJYServerCompleted (null);
                }
                break;
            case FWHTTPRequestType.IAP:
                if (onRequestIAPCompleted != null) {
                    onRequestIAPCompleted (taskId, false);
                }
                break;
			}
        } else {
            // On success, every string-result type except PVELevelRank needs a non-empty body. An
            // empty body means that type gets no callback at all. PVELevelRank forwards the text
            // even when it is empty.
            switch (requestType) {
                case FWHTTPRequestType.PVELevelRank:
                    if (onRequestLevelRankCompleted != null) {
                        onRequestLevelRankCompleted (taskId, www.text);
                    }
                    break;
                case FWHTTPRequestType.PVEStatistics:
				if (!string.IsNullOrEmpty (www.text)) {
					if (onRequestPVEStatisticsCompleted != null) {
						onRequestPVEStatisticsCompleted (taskId, www.text);
					}
				}
                    break;
			case FWHTTPRequestType.AppUpgrade:
				if (!string.IsNullOrEmpty (www.text)) {
					if (onRequestAppUpgradeCompleted != null) {
						onRequestAppUpgradeCompleted (www.text);
					}
				}

				break;
			case FWHTTPRequestType.GlobalConfig:
				if (!string.IsNullOrEmpty (www.text)) {
					if (onRequestGlobalConfigCompleted != null) {
						onRequestGlobalConfigCompleted (www.text);
					}
				}
				break;
			case FWHTTPRequestType.EquipmentConfig:
				if (!string.IsNullOrEmpty (www.text)) {
					if (onRequestEquipmentConfigCompleted != null) {
						onRequestEquipmentConfigCompleted (www.text);
					}
				}
				break;
			case FWHTTPRequestType.PVEFriendsRank:
				if (!string.IsNullOrEmpty (www.text)) {
					if (onRequestPVEFriendsRankCompleted != null) {
						onRequestPVEFriendsRankCompleted (taskId, www.text);
					}
				}
				break;
            case FWHTTPRequestType.UploadWeiboAvatar:
				if (onRequestUploadWeiboAvatarCompleted != null) {
					// The file id arrives only in this response header. It is stored through
					// FWPlayerPrefs before the delegate runs, and an absent header is reported as
					// an empty string.
					if (www.responseHeaders.ContainsKey("X-TELNOFEN-FILEID")) {
		                FWPlayerPrefs.SetWeiboAvatarIdInJYServer(www.responseHeaders["X-TELNOFEN-FILEID"]);
                        onRequestUploadWeiboAvatarCompleted(www.responseHeaders["X-TELNOFEN-FILEID"]);
	                } else {
	                    onRequestUploadWeiboAvatarCompleted(string.Empty);
	                }
				}
                break;
            case FWHTTPRequestType.GetWeiboAvatarFromJYServer:
                if (onRequestGetWeiboAvatarFromJYServerCompleted != null) {
                    // An empty or missing body is turned into null, the same value the error path
                    // delivers.
                    if (www.bytes != null && www.bytes.Length > 0) {
                        onRequestGetWeiboAvatarFromJYServerCompleted (www.bytes);
                    } else {
                        onRequestGetWeiboAvatarFromJYServerCompleted (null);
                    }
                }
                break;
            case FWHTTPRequestType.IAP:
                if (onRequestIAPCompleted != null) {
                    // Verification counts as successful only when the body equals "success"
                    // exactly. Any other text, including other casing or surrounding whitespace,
                    // yields false.
                    if (!string.IsNullOrEmpty (www.text) && www.text.Equals ("success")) {
                        onRequestIAPCompleted (taskId, true);
                    } else {
                        onRequestIAPCompleted (taskId, false);
                    }
                }
                break;
            }

        }
        // Runs after both the error and the success dispatch, once the delegate has returned. This
        // makes the component and its GameObject single-use.
        Destroy (this.gameObject);
    }


    /// <summary>
    /// GET counterpart of Post: it sends no body or custom headers and ends by destroying the host
    /// object as well. Dispatch follows the same pattern, but on error any type without a case in
    /// the switch below, such as PVELevelRank, gets no callback.
    /// </summary>
    IEnumerator Get (string url, FWHTTPRequestType requestType, string taskId) {
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null) {
            Logs.Log ("HttpRequest Error!" + requestType + " Error is " + www.error, LogLevel.NORMAL);
            switch (requestType) {
                case FWHTTPRequestType.PVEStatistics:
                    if (onRequestPVEStatisticsCompleted != null) {
                        onRequestPVEStatisticsCompleted (taskId, "HttpRequestError");
                    }
                    break;
                case FWHTTPRequestType.AppUpgrade:
                    if (onRequestAppUpgradeCompleted != null) {
                        onRequestAppUpgradeCompleted ("HttpRequestError");
                    }
                    break;
                case FWHTTPRequestType.GlobalConfig:
                    if (onRequestGlobalConfigCompleted != null) {
                        onRequestGlobalConfigCompleted (string.Empty);
                    }
                    break;
                case FWHTTPRequestType.EquipmentConfig:
                    if (onRequestEquipmentConfigCompleted != null) {
                        onRequestEquipmentConfigCompleted (string.Empty);
                    }
                    break;
                case FWHTTPRequestType.PVEFriendsRank:
                    if (onRequestPVEFriendsRankCompleted != null) {
                        onRequestPVEFriendsRankCompleted (taskId, "HttpRequestError");
                    }
                    break;
                case FWHTTPRequestType.WeiboAvatar:
                    if (onRequestWeiboAvatarCompleted != null) {
                        onRequestWeiboAvatarCompleted (null);
                    }
                    break;
            }

        } else {
            switch (requestType) {
                case FWHTTPRequestType.PVELevelRank:
                    if (onRequestLevelRankCompleted != null) {
                        onRequestLevelRankCompleted (taskId, www.text);
                    }
                    break;
			case FWHTTPRequestType.PVEStatistics:
				if (! string.IsNullOrEmpty(www.text) && onRequestPVEStatisticsCompleted != null) {
                    onRequestPVEStatisticsCompleted (taskId, www.text);
				}
                break;
			case FWHTTPRequestType.AppUpgrade:
				if (! string.IsNullOrEmpty(www.text) && onRequestAppUpgradeCompleted != null) {
                    onRequestAppUpgradeCompleted (www.text);
				}

				break;
			case FWHTTPRequestType.GlobalConfig:
				if (! string.IsNullOrEmpty(www.text) && onRequestGlobalConfigCompleted != null) {
                    onRequestGlobalConfigCompleted (www.text);
				}
				break;
			case FWHTTPRequestType.EquipmentConfig:
				if (! string.IsNullOrEmpty(www.text) && onRequestEquipmentConfigCompleted != null) {
                    onRequestEquipmentConfigCompleted (www.text);
				}
				break;
			case FWHTTPRequestType.PVEFriendsRank:
				if (! string.IsNullOrEmpty (www.text) && onRequestPVEFriendsRankCompleted != null) {
					onRequestPVEFriendsRankCompleted (taskId, www.text);
				}
				break;
            case FWHTTPRequestType.WeiboAvatar:
                if (onRequestWeiboAvatarCompleted != null) {
                    // Raw avatar image bytes are passed on unchanged. An empty response is
                    // reported as null, just like an error.
                    if (www.bytes != null && www.bytes.Length > 0) {
                        onRequestWeiboAvatarCompleted (www.bytes);
                    } else {
                        onRequestWeiboAvatarCompleted (null);
                    }
                     
                }
                break;
            }

        }
        Destroy (this.gameObject);
    }

    /// <summary>
    /// Delegates that take a taskId (rank, statistics, IAP) echo back the taskId passed to
    /// SendRequest, so listeners can tell requests apart. The others pass only the result.
    /// </summary>
    public delegate void OnRequestAppUpgradeCompleted (string result);
    public delegate void OnRequestGlobalConfigCompleted (string result);
	public delegate void OnRequestEquipmentConfigCompleted (string result);
    public delegate void OnRequestWeiboAvatarCompleted (byte[] textureBytes);
    public delegate void OnRequestUploadWeiboAvatarCompleted(string result);
    public delegate void OnRequestGetWeiboAvatarFromJYServerCompleted(byte[] textureBytes);
    public delegate void OnRequestIAPCompleted(string taskId, bool result);

    /// <summary>
    /// These are public delegate fields, not events, so assigning with = replaces any earlier
    /// listener. Each field is null-checked before it is invoked, so leaving one unset simply drops
    /// that result.
    /// </summary>
    public OnRequestLevelRankCompleted    onRequestLevelRankCompleted;
    public OnRequestPVEStatisticsCompleted onRequestPVEStatisticsCompleted;
    public OnRequestAppUpgradeCompleted   onRequestAppUpgradeCompleted;
    public OnRequestGlobalConfigCompleted onRequestGlobalConfigCompleted;
	public OnRequestEquipmentConfigCompleted onRequestEquipmentConfigCompleted;
    public OnRequestPVEFriendsRankCompleted onRequestPVEFriendsRankCompleted;
    public OnRequestWeiboAvatarCompleted onRequestWeiboAvatarCompleted;
    public OnRequestUploadWeiboAvatarCompleted onRequestUploadWeiboAvatarCompleted;
    public OnRequestGetWeiboAvatarFromJYServerCompleted onRequestGetWeiboAvatarFromJYServerCompleted;
    public OnRequestIAPCompleted onRequestIAPCompleted;
    public delegate void OnRequestLevelRankCompleted (string taskId, string result);
    public delegate void OnRequestPVEStatisticsCompleted (string taskId, string result);
    public delegate void OnRequestPVEFriendsRankCompleted (string taskId, string result);
}
