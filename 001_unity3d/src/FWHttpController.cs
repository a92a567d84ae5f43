/*
 * Sends HTTP requests to the game's servers and hands each outcome to a callback as a string-keyed
 * dictionary. SendRequest needs a GameObject named GameController that carries a GameController
 * component. It adds a User-Agent header, and for POST also a checksum entry in param. It then
 * picks the URL and form fields from the request type and starts the HttpRequest coroutine on this
 * component. The coroutine posts or fetches with WWW and polls it once per frame until it
 * finishes, fails or times out. It converts the response according to the request type, calls the
 * callback and destroys its own GameObject. Destroying the GameObject also stops any other
 * coroutine still running on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Linq;

/// <summary>
/// Derives from MonoBehaviour so it can run coroutines and destroy itself when done. Each instance
/// sits on its own GameObject, so requests made through separate Instance calls run independently.
/// </summary>
public class FWHttpController : MonoBehaviour
{
    /// <summary>
    /// Receives the result of one request. The dictionary always holds TaskId. On transport
    /// failure, timeout, a non-zero server code or an empty reply it also holds Error. Other keys
    /// depend on the request type.
    /// </summary>
    public delegate void HttpRequestCallback(Dictionary<string, object> result);

    /// <summary>
    /// The field initializer runs when AddComponent creates the component, so this holds whatever
    /// DynamicConfigure reported at that moment. It is the target URL for every request type that
    /// has no fixed or computed URL of its own.
    /// </summary>
    public string hostUrl = DynamicConfigure.Instance.GetServerHost();

    /// <summary>
    /// This is not a singleton. Every read builds a new GameObject with a new component. Two reads
    /// of Instance therefore give two separate objects, each removed again when its own request
    /// completes.
    /// </summary>
    public static FWHttpController Instance
    {
        get
        {
            GameObject httpRequest = new GameObject("HttpRequest");
            return httpRequest.AddComponent<FWHttpController>();
        }
    }

    /// <summary>
    /// Starts one request and returns at once; the result arrives later through callback. The
    /// caller's header and param dictionaries are changed in place: a checksum goes into param, and
    /// User-Agent and form headers go into header. taskId is echoed back under TaskId so callers
    /// can match replies to requests. timeout is counted in seconds of accumulated frame time.
    /// </summary>
    public void SendRequest(FWHTTPRequestType requestType, HttpRequestCallback callback,
                            FWHTTPRequestMethod requestMethod = FWHTTPRequestMethod.Get,
                            Dictionary<string, object> param = null, string taskId = "", Dictionary<string, string> header = null, int timeout = 30)
    {
        // The lookup is by name on every call. If the object or its component is missing, the
        // method returns with no request, no callback and no cleanup of this GameObject.
        GameObject gameController = GameObject.Find("GameController");
        if (gameController == null || gameController.GetComponent<GameController>() == null)
        {
            return;
        }
        bool _bDebug = gameController.GetComponent<GameController>()._bDebug;

        // A fresh dictionary is needed because both branches below and the header merge in
        // HttpRequest add entries to it.
        if (header == null)
        {
            header = new Dictionary<string, string>();
        }

        // For POST, the checksum and the User-Agent come from the same random salt. The salt is
        // appended to the User-Agent and the checksum is stored in param, so the two values belong
        // together only when both reach the server.
        if (requestMethod == FWHTTPRequestMethod.Post)
        {
            string userAgent;
            // GenerateChecksumAndUserAgent sets userAgent through the out parameter, so the
            // checksum and userAgent always come from the same salt.
            string checksum = GenerateChecksumAndUserAgent(out userAgent);

            if (param == null)
            {
                param = new Dictionary<string, object>();
            }
            // Dictionary.Add throws if param already has a checksum key, for example when the same
            // param dictionary is reused for a second POST. The checksum only reaches the server
            // for request types that serialize the whole param or post param directly. Types that
            // copy single keys out of param leave it behind.
            param.Add("checksum", checksum);

            // If the caller supplies its own User-Agent, the generated one is dropped. The salt
            // behind the checksum then never leaves the client.
            if (!header.ContainsKey("User-Agent"))
            {
                header.Add("User-Agent", userAgent);
            }
        }
        else if (requestMethod == FWHTTPRequestMethod.Get)
        {
            // A GET gets a User-Agent with its own random ten-character suffix. It has no
            // checksum, so this suffix is not tied to anything else in the request.
            if (!header.ContainsKey("User-Agent"))
            {
                header.Add("User-Agent", GenerateUserAgent());
            }
        }

        // For GET, HttpRequest never reads formData and sends no body. Any fields added to
        // formData below are therefore only transmitted when requestMethod is Post.
        Dictionary<string, object> formData = new Dictionary<string, object>();
        // A request type with no case here starts no coroutine. Its callback is never invoked, and
        // the GameObject created by Instance is not destroyed by this class.
        switch (requestType)
        {
            // Most cases follow this pattern: an action name plus the whole param serialized by
            // MiniJSON into one json_data string field, sent to hostUrl. On POST that JSON
            // includes the checksum added above.
            case FWHTTPRequestType.PVEStatistics:
                {
                    formData.Add("action", "game_finish");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.PVELevelRank:
                {
                    formData.Add("how", "get_the_point_rank");
                    // Indexing param throws KeyNotFoundException if the key is absent. On GET it
                    // throws NullReferenceException, because param is only created for POST.
                    // Values are copied as objects. The coroutine keeps only byte[], string and
                    // int values, so a long or double here would be silently left out of the form.
                    formData.Add("uid_s", param["uid_s"]);
                    formData.Add("the_point", param["the_point"]);
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.AppUpgrade:
                {
                    // A fixed URL with no form fields. The response body is parsed as JSON in the
                    // first group of HttpRequest's result switch.
                    StartCoroutine(HttpRequest("https://fw-api.game.example/version_file.dat", requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GlobalConfig:
                {
                    // The file name is appended directly with no separator in between, so the
                    // config host string must already end with one. HttpRequest later takes the
                    // file name back from this URL with Path.GetFileName to name the saved copy.
                    StartCoroutine(HttpRequest(DynamicConfigure.Instance.GetConfigHost() + "config.lua", requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.EquipmentConfig:
                {
                    StartCoroutine(HttpRequest(DynamicConfigure.Instance.GetConfigHost() + "config_equipment.lua", requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.PVEFriendsRank:
                {
                    // Copies the same two keys as PVELevelRank, so the same missing-key and
                    // value-type rules apply. Only the how value differs.
                    formData.Add("how", "get_my_friends_the_point_rank");
                    formData.Add("uid_s", param["uid_s"]);
                    formData.Add("the_point", param["the_point"]);
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.WeiboAvatar:
                {
                    // The whole URL comes from the caller. ToString means any object under url is
                    // accepted, but a missing url key throws before any request starts.
                    StartCoroutine(HttpRequest(param["url"].ToString(), requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.UploadWeiboAvatar:
                {
                    // param itself becomes the form, not formData. Every non-null byte[], string
                    // or int entry becomes a field, and on POST that includes the checksum. A
                    // byte[] entry is sent as a binary part. The success check later relies on a
                    // response header, not on the body.
                    StartCoroutine(HttpRequest("http://file.game.example/upload", requestType, callback, requestMethod, param, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetWeiboAvatarFromJYServer:
                {
                    // The direct cast throws InvalidCastException when FileID holds a non-string
                    // value such as a number. It yields null, and so a URL with nothing after the
                    // final slash, when the value is null.
                    string fileId = (string)param["FileID"];
                    StartCoroutine(HttpRequest("http://storage.game.example/" + fileId, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.IAP:
                {
                    // Five keys are copied individually, so a missing key throws here before any
                    // request starts. The server's answer is judged later by an exact comparison
                    // with the body text, not by JSON.
                    formData.Add("how", "buy_verify");
                    formData.Add("uid_s", param["uid_s"]);
                    formData.Add("receipt_id", param["receipt_id"]);
                    formData.Add("product_id", param["product_id"]);
                    formData.Add("quantity", param["quantity"]);
                    formData.Add("transaction_id", param["transaction_id"]);
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            // This case and all later ones use the action plus json_data pattern described at
            // PVEStatistics. They differ only in the action string, which is sent exactly as
            // written.
            case FWHTTPRequestType.SignUp:
                {
                    formData.Add("action", "sign_up");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.Login:
                {
                    formData.Add("action", "login");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetMyInfo:
                {
                    formData.Add("action", "get_my_info");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.UpdateFriends:
                {
                    formData.Add("action", "update_friends");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetFriends:
                {
                    formData.Add("action", "get_friends");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetRanking:
                {
                    formData.Add("action", "get_ranking");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetMail:
                {
                    formData.Add("action", "get_mail");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.ReadMail:
                {
                    formData.Add("action", "read_mail");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.SendMail:
                {
                    formData.Add("action", "send_mail");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GameStart:
                {
                    formData.Add("action", "game_start");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.Purchase:
                {
                    formData.Add("action", "purchase");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetTask:
                {
                    formData.Add("action", "get_task");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.RefreshTask:
                {
                    formData.Add("action", "refresh_task");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.CommitTask:
                {
                    formData.Add("action", "commit_task");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetGrowthStatus:
                {
                    formData.Add("action", "get_growth_status");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetBuildingConfig:
                {
                    formData.Add("action", "get_building_config");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetAllBuildingConfig:
                {
                    formData.Add("action", "get_building_all_config");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.UpdateBuilding:
                {
                    // The action string does not match the enum name. Callers must use the enum
                    // value, since the server receives only this string.
                    formData.Add("action", "growing_to");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.UnlockBuilding:
                {
                    formData.Add("action", "unlock_stage");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.SelectBuilding:
                {
                    formData.Add("action", "select_stage");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetBagInfo:
                {
                    formData.Add("action", "get_bag");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.SellBagItem:
                {
                    // This request is sent, but the result switch in HttpRequest has no case for
                    // it. Its callback receives only TaskId, with no response data and no Error
                    // key, whatever the server returns. The same applies to UseBagItem below.
                    formData.Add("action", "sell_in_bag");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.UseBagItem:
                {
                    formData.Add("action", "use_in_bag");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetAllMaterialConfiguration:
                {
                    formData.Add("action", "get_material");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetLockAvatar:
                {
                    formData.Add("action", "get_lock_avatar");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.SelectAvatar:
                {
                    formData.Add("action", "select_avatar");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetAvatarConfig:
                {
                    formData.Add("action", "get_avatar_config");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetMarket:
                {
                    formData.Add("action", "get_market");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetActive:
                {
                    formData.Add("action", "get_activity");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.ReceiveActiveReward:
                {
                    formData.Add("action", "activity_award");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetHttpErrorConfig:
                {
                    formData.Add("action", "get_error_code_list");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetConfigurationsVersion:
                {
                    formData.Add("action", "get_configs_version");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetBalance:
                {
                    formData.Add("action", "get_game_coin_balance");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.Expend_Game_Currency:
                {
                    formData.Add("action", "deduct_game_coin");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.Cancel_Expend_Game_Currency:
                {
                    formData.Add("action", "cancel_pay_game_coin");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.Present_Times:
                {
                    formData.Add("action", "present_game_coin");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.ReportInviteQQFriend:
                {
                    formData.Add("action", "report_of_invite_from_friend");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.ReceiveInviteQQFriendReward:
                {
                    formData.Add("action", "receive_invite_amount_award");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetInviteQQFriendRewardConfig:
                {
                    formData.Add("action", "get_invite_friend_award_rule");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetSendPowerAwardRule:
                {
                    formData.Add("action", "get_send_power_award_rule");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetPointFirstAwardRule:
                {
                    formData.Add("action", "get_point_first_award_rule");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetRankingByPve:
                {
                    formData.Add("action", "get_ranking_by_pve");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetRandomNickName:
                {
                    formData.Add("action", "get_random_nickname");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.ChangeNickName:
                {
                    formData.Add("action", "change_nickname");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.UpdateUserShadow:
                {
                    formData.Add("action", "update_user_shadow_info");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetTeamModeConfig:
                {
                    formData.Add("action", "get_team_mode_map");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetRuneConfig:
                {
                    formData.Add("action", "get_symbol_config");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.TellOpenThePage:
                {
                    formData.Add("action", "tell_open_the_page");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetLaddersPersonsNum:
                {
                    formData.Add("action", "get_fragment_count");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetAchievementScore:
                {
                    formData.Add("action", "get_achievement_score");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetAchievementAward:
                {
                    formData.Add("action", "get_achievement_award");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.RequestAchievementAwardReceiveRecord:
                {
                    formData.Add("action", "get_achievement_award_receive_log");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.RequestAchievementInfo:
                {
                    formData.Add("action", "get_achievement_view");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.RequestAchievementConfig:
                {
                    formData.Add("action", "get_achievement_system");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetPveAchievement:
                {
                    formData.Add("action", "get_achievement_pve");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetPetConfig:
                {
                    formData.Add("action", "get_pet_config");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetPetInfo:
                {
                    formData.Add("action", "get_pet_info");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.FeedThePet:
                {
                    formData.Add("action", "feed_the_pet");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.PetGoExplore:
                {
                    formData.Add("action", "pet_go_explore");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.PetGoFightSelect:
                {
                    formData.Add("action", "pet_go_fight_select");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.UnlockPetEfficiency:
                {
                    formData.Add("action", "unlock_pet_efficiency");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.ChangePetEfficiency:
                {
                    formData.Add("action", "change_pet_efficiency");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetPetExploreResult:
                {
                    formData.Add("action", "get_pet_explore_result");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.GetLotteryRewardsData:
                {
                    formData.Add("action", "get_present_prize_list");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.LotteryMakeWishes:
                {
                    formData.Add("action", "oab_lottery");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
            case FWHTTPRequestType.LotteryRefreshRewards:
                {
                    formData.Add("action", "oab_refresh_by_user");
                    formData.Add("json_data", Json.Serialize(param));
                    StartCoroutine(HttpRequest(hostUrl, requestType, callback, requestMethod, formData, taskId, header, timeout));
                    break;
                }
        }
    }

    /// <summary>
    /// Builds both values from one ten-character random salt. For salt s, userAgent is the fixed
    /// prefix followed by s, and the checksum is the eight characters starting at index 8 of
    /// Md5Sum(s + secretKey). With a 32-character hex digest those are its ninth through sixteenth
    /// characters.
    /// </summary>
    private string GenerateChecksumAndUserAgent(out string userAgent)
    {
        string salt = RandomStringGenerator.GetRandomString(10);
        userAgent = GenerateUserAgent(salt);
        // The key is appended after the salt before hashing, so changing this string changes every
        // checksum this class produces.
        string secretKey = "CHECKSUM_SECRET_KEY_PLACEHOLDER";
        // Substring throws ArgumentOutOfRangeException if Md5Sum returns fewer than 16 characters.
        string checksum = Md5SumTool.Md5Sum(salt + secretKey).Substring(8, 8);

        return checksum;
    }

    /// <summary>
    /// Returns a fixed browser-style string that ends in a slash, followed by a suffix. A null or
    /// empty salt gets a new ten-character random suffix in its place, so the result is never just
    /// the bare prefix.
    /// </summary>
    private string GenerateUserAgent(string salt = "")
    {
        string userAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.62 Safari/537.36/";
        if (!string.IsNullOrEmpty(salt))
        {
            userAgent += salt;
        }
        else
        {
            userAgent += RandomStringGenerator.GetRandomString(10);
        }

        return userAgent;
    }

    /// <summary>
    /// Runs as a coroutine, one per request. It builds the body for POST, merges headers, polls WWW
    /// once per frame until it finishes, fails or times out, then fills resultDic. The callback is
    /// always invoked and the GameObject is always destroyed, whether the request succeeded or
    /// failed.
    /// </summary>
    private IEnumerator HttpRequest(string url, FWHTTPRequestType requestType, HttpRequestCallback callback, FWHTTPRequestMethod requestMethod, Dictionary<string, object> formData, string taskId, Dictionary<string, string> header, int timeout)
    {
        var form = new WWWForm();
        byte[] rawData = null;
        // Every exit path returns this dictionary. Keys are added with Add, so each key can be set
        // only once.
        Dictionary<string, object> resultDic = new Dictionary<string, object>();
        // TaskId is added first, so a server JSON reply that also contains a TaskId key makes the
        // copy loop below throw.
        resultDic.Add("TaskId", taskId);

        // Only POST produces a body. For GET, rawData stays null, so WWW issues a GET and formData
        // is ignored.
        if (requestMethod == FWHTTPRequestMethod.Post)
        {//post
            if (formData != null)
            {
                // Null values are filtered out before the type tests. Values that are neither
                // byte[], string nor int, such as long, double, bool or nested dictionaries, fall
                // through every branch and are not sent.
                foreach (var kv in from kv in formData where kv.Value != null select kv)
                {
                    if (kv.Value is byte[])
                    {
                        form.AddBinaryData(kv.Key, kv.Value as byte[]);
                    }
                    else if (kv.Value is string)
                    {
                        form.AddField(kv.Key, kv.Value as string);
                    }
                    else if (kv.Value is int)
                    {
                        // The int overload is used as is. A boxed long fails the is int test above
                        // even when its value is small, so it is skipped instead.
                        form.AddField(kv.Key, (int)kv.Value);
                    }
                }
            }
            else
            {//post 的时候 如果 form为0 会导值报错 所以赋值一次
                form.AddField("CannotBeZeroSize", "CannotBeZeroSize");
            }
            // form.data is the encoded body. Passing it as rawData below is what makes WWW send a
            // POST.
            rawData = form.data;
        }

        // Read even for GET. The form is still empty then, so these are only the form's default
        // headers.
        var headers = form.headers;

        if (header != null)
        {
            // Copies a form header only when the caller has no header with the same key. A
            // caller's Content-Type therefore wins over the one the form generates. The filter is
            // evaluated lazily over headers, not over header, so adding to header inside the loop
            // is allowed.
            foreach (System.Collections.DictionaryEntry entry in (from System.Collections.DictionaryEntry entry in headers
                                                                  where !header.ContainsKey(entry.Key.ToString()) select entry))
            {
                header.Add(entry.Key.ToString(), entry.Value.ToString());
            }
        }

        // WWW starts the transfer on construction. With rawData null it sends a GET; otherwise it
        // posts rawData. The merged header dictionary supplies the request headers.
        WWW www = new WWW(url, rawData, header);

        // Time is summed from Time.deltaTime, so it is scaled game time. With Time.timeScale at 0
        // the timeout never advances. At 60 frames per second, a 30-second timeout takes about
        // 1800 frames.
        float duration = 0.0f;
        // The loop stops on the first of three conditions: the download finished, an error
        // appeared, or the accumulated time reached timeout.
        while (!www.isDone && duration < timeout && www.error == null)
        {
            duration += Time.deltaTime;
            // Yielding any non-IEnumerator value, here 0, resumes the coroutine on the next frame,
            // so the request is checked once per frame.
            yield return 0;
        }

        // Errors are checked before the timeout, so a request that both failed and ran long is
        // reported with the WWW error text.
        if (www.error != null)
        {
            Logs.Log("HttpRequest Error!" + requestType + " Error is " + www.error, LogLevel.NORMAL);
            resultDic.Add("Error", www.error);
        }
        else if (duration > timeout)
        {
            // Reports the limit in the message, e.g. "Time out of  30 s". Dispose is called only
            // on this path, releasing a download that may still be in progress.
            resultDic.Add("Error", "Time out of  " + timeout + " s");
            www.Dispose();
        }
        else
        {
            // Only reached when WWW reports no error and the time limit was not exceeded. The
            // request type decides how the body is read and which keys the caller gets.
            switch (requestType)
            {
                case FWHTTPRequestType.PVEStatistics:
                case FWHTTPRequestType.PVELevelRank:
                case FWHTTPRequestType.AppUpgrade:
                case FWHTTPRequestType.PVEFriendsRank:
                case FWHTTPRequestType.Login:
                case FWHTTPRequestType.SignUp:
                case FWHTTPRequestType.GetMyInfo:
                case FWHTTPRequestType.UpdateFriends:
                case FWHTTPRequestType.GetFriends:
                case FWHTTPRequestType.GetRanking:
                case FWHTTPRequestType.GetMail:
                case FWHTTPRequestType.ReadMail:
                case FWHTTPRequestType.SendMail:
                case FWHTTPRequestType.GameStart:
                case FWHTTPRequestType.Purchase:
                case FWHTTPRequestType.GetTask:
                case FWHTTPRequestType.RefreshTask:
                case FWHTTPRequestType.CommitTask:
                case FWHTTPRequestType.GetGrowthStatus:
                case FWHTTPRequestType.GetBuildingConfig:
                case FWHTTPRequestType.GetAllBuildingConfig:
                case FWHTTPRequestType.UpdateBuilding:
                case FWHTTPRequestType.UnlockBuilding:
                case FWHTTPRequestType.SelectBuilding:
                case FWHTTPRequestType.GetBagInfo:
                case FWHTTPRequestType.GetAllMaterialConfiguration:
                case FWHTTPRequestType.GetLockAvatar:
                case FWHTTPRequestType.SelectAvatar:
                case FWHTTPRequestType.GetAvatarConfig:
                case FWHTTPRequestType.GetMarket:
                case FWHTTPRequestType.GetActive:
                case FWHTTPRequestType.ReceiveActiveReward:
                case FWHTTPRequestType.GetHttpErrorConfig:
                case FWHTTPRequestType.GetConfigurationsVersion:
                case FWHTTPRequestType.GetInviteQQFriendRewardConfig:
                case FWHTTPRequestType.ReportInviteQQFriend:
                case FWHTTPRequestType.ReceiveInviteQQFriendReward:
                case FWHTTPRequestType.GetBalance:
                case FWHTTPRequestType.Expend_Game_Currency:
                case FWHTTPRequestType.Cancel_Expend_Game_Currency:
                case FWHTTPRequestType.Present_Times:
                case FWHTTPRequestType.GetSendPowerAwardRule:
                case FWHTTPRequestType.GetPointFirstAwardRule:
                case FWHTTPRequestType.GetRankingByPve:
                case FWHTTPRequestType.GetRandomNickName:
                case FWHTTPRequestType.ChangeNickName:
                case FWHTTPRequestType.UpdateUserShadow:
                case FWHTTPRequestType.GetTeamModeConfig:
                case FWHTTPRequestType.TellOpenThePage:
                case FWHTTPRequestType.GetLaddersPersonsNum:
                case FWHTTPRequestType.GetRuneConfig:
                case FWHTTPRequestType.GetAchievementScore:
                case FWHTTPRequestType.GetAchievementAward:
                case FWHTTPRequestType.RequestAchievementAwardReceiveRecord:
                case FWHTTPRequestType.RequestAchievementConfig:
                case FWHTTPRequestType.RequestAchievementInfo:
                case FWHTTPRequestType.GetPveAchievement:
                case FWHTTPRequestType.GetPetConfig:
                case FWHTTPRequestType.GetPetInfo:
                case FWHTTPRequestType.FeedThePet:
                case FWHTTPRequestType.PetGoExplore:
                case FWHTTPRequestType.PetGoFightSelect:
                case FWHTTPRequestType.UnlockPetEfficiency:
                case FWHTTPRequestType.ChangePetEfficiency:
                case FWHTTPRequestType.GetPetExploreResult:
                case FWHTTPRequestType.GetLotteryRewardsData:
                case FWHTTPRequestType.LotteryMakeWishes:
                case FWHTTPRequestType.LotteryRefreshRewards:
                    {
                        // GetAllBuildingConfig is listed in this case, so this check removes only
                        // its body from the log. Every other type in this group has its full
                        // response text logged.
                        if (requestType != FWHTTPRequestType.GetAllBuildingConfig)
                        {
                            Logs.Log(requestType.ToString() + "------------" + www.text, LogLevel.NORMAL);
                        }
                        // An empty body is reported as Error. A body that is not a JSON object,
                        // such as a JSON array or plain text, makes the cast yield null and is
                        // reported with the same message.
                        if (!string.IsNullOrEmpty(www.text))
                        {
                            var data = Json.Deserialize(www.text) as Dictionary<string, object>;
                            if (data != null)
                            {
                                foreach (var kv in data)
                                {
                                    // Each top-level key of the reply is copied as is. A key that
                                    // is already present, TaskId from above, makes Add throw.
                                    resultDic.Add(kv.Key, kv.Value);
                                }

                                // A server error is only recognised when both code and msg are
                                // present. A reply with code but no msg passes as success, and its
                                // code stays in the result.
                                if (data.ContainsKey("code") && data.ContainsKey("msg"))
                                {
                                    // PVETools.TryParseInt turns the code into an int, so a
                                    // numeric or string code both compare against 0. For example,
                                    // code "3" with msg "bad" adds Error "bad". If the reply
                                    // already contained an Error key, this Add throws.
                                    int code = PVETools.TryParseInt(data["code"].ToString());
                                    if (code != 0)
                                    {
                                        resultDic.Add("Error", data["msg"].ToString());
                                    }
                                }
                            }
                            else
                            {
                                resultDic.Add("Error", "Get no data!");
                            }
                        }
                        else
                        {
                            // Missing data is reported the same way as an unparseable body, so
                            // callers cannot tell the two cases apart from Error alone.
                            resultDic.Add("Error", "Get no data!");
                        }
                        break;
                    }
                case FWHTTPRequestType.GlobalConfig:
                case FWHTTPRequestType.EquipmentConfig:
                    {
                        // The Lua file is saved as it comes; FileIOHandler.UpdateConfigFile then moves it into LuaRoot.
                        FileIOHandler.GetInstance().SaveDownloadedFile(System.IO.Path.GetFileName(url), www.bytes);
                        break;
                    }
                case FWHTTPRequestType.UploadWeiboAvatar:
                    {
                        // The upload counts as successful only when this exact response header key
                        // is present; the body is not read at all.
                        if (www.responseHeaders.ContainsKey("X-TELNOFEN-FILEID"))
                        {
                            // The returned file id is stored in player prefs before the callback
                            // runs, so it is saved even if the caller ignores the result.
                            FWPlayerPrefs.SetWeiboAvatarIdInJYServer(www.responseHeaders["X-TELNOFEN-FILEID"]);
                            resultDic.Add("FileId", www.responseHeaders["X-TELNOFEN-FILEID"]);
                        }
                        else
                        {
                            resultDic.Add("Error", "Upload Failed!");
                        }
                        break;
                    }
                case FWHTTPRequestType.GetWeiboAvatarFromJYServer:
                    {
                        // An empty body is reported as ImageData null rather than as Error, so
                        // callers must test for null. The bytes are not checked to be a valid
                        // image.
                        if (www.bytes != null && www.bytes.Length > 0)
                        {
                            resultDic.Add("ImageData", www.bytes);
                        }
                        else
                        {
                            resultDic.Add("ImageData", null);
                        }
                        break;
                    }
                case FWHTTPRequestType.IAP:
                    {
                        // The comparison is exact and case-sensitive, so a body of "Success" or
                        // "success" with a trailing newline gives Success false. A failed result
                        // adds no Error key.
                        if (!string.IsNullOrEmpty(www.text) && www.text.Equals("success"))
                        {
                            resultDic.Add("Success", true);
                        }
                        else
                        {
                            resultDic.Add("Success", false);
                        }
                        break;
                    }
                case FWHTTPRequestType.WeiboAvatar:
                    {
                        // Handled the same way as GetWeiboAvatarFromJYServer: ImageData holds the
                        // raw bytes, or null when the body is empty.
                        if (www.bytes != null && www.bytes.Length > 0)
                        {
                            resultDic.Add("ImageData", www.bytes);
                        }
                        else
                        {
                            resultDic.Add("ImageData", null);
                        }
                        break;
                    }
                // Request types not listed above, such as SellBagItem and UseBagItem, end here.
                // Their body is discarded and the result holds only TaskId.
                default:
                    {
                        break;
                    }
            }
        }
        // The callback runs in every outcome, including errors and timeouts, so it must look for
        // Error before reading other keys. A null callback only skips the notification.
        if (callback != null)
        {
            callback(resultDic);
        }
        // Destroy takes effect at the end of the frame. It removes the whole GameObject created by
        // Instance and stops any other coroutine still running on it.
        Destroy(gameObject);
    }
}
