// Stand-in for the MSDK bridge's MSDKHelper: signs in the test account of StreamingAssets/msdk_test_account.json and remembers the
// sign-in in the data folder until logout, as the SDK does on a phone; purchases answer unpaid.
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

namespace com.xd.FieldWarsEnterprise.msdk.unity3d
{
    /// <summary>
    /// Answers each request as the native SDK does: a JSON message sent on a later frame to the method named
    /// by setCallbackObjectName on the object of that name. The settings file holds one test account per
    /// platform under "QQ" and "WX" (openID, openKey, pf, pfKey, payToken, zoneID, nick, gender, avatarSmall,
    /// avatarMiddle, avatarLarge, friends: [{id, nic, gender, avatar...}]); without one, sign-in fails.
    /// </summary>
    public class MSDKHelper
    {
        public const string SettingsFile = "msdk_test_account.json";

        private static MSDKHelper instance;

        private string objectName;
        private string methodName;
        private const string SignedInKey = "MSDK stand-in signed in"; // the platform signed in, kept in PlayerPrefs until logout

        // 0 when no account is signed in
        private PlatformType signedIn
        {
            get { return (PlatformType)PlayerPrefs.GetInt(SignedInKey); }
            set { if (value == 0) PlayerPrefs.DeleteKey(SignedInKey); else PlayerPrefs.SetInt(SignedInKey, (int)value); }
        }

        public static MSDKHelper Instance
        {
            get { return instance ?? (instance = new MSDKHelper()); }
        }

        public void setCallbackObjectName(string objectName, string methodName)
        {
            this.objectName = objectName;
            this.methodName = methodName;
        }

        // One sign-in at a time, whichever platform it was made on (the game always asks with TencentQQ).
        public bool hasAuthorized(PlatformType platform)
        {
            return signedIn != 0;
        }

        public void authorize(PlatformType platform)
        {
            Dictionary<string, object> account = Account(platform);
            Dictionary<string, object> message = Message(PlatformAction.ACTION_AUTHORIZING, platform, account != null ? CallBackStatus.STATUS_SUCCESS : CallBackStatus.STATUS_FAILED);
            if (account != null)
            {
                signedIn = platform;
                Dictionary<string, object> extend = new Dictionary<string, object>();
                foreach (string key in new[] { "openID", "openKey", "pf", "pfKey", "payToken", "zoneID" })
                    extend[key] = Text(account, key);
                message["extend"] = extend;
            }
            Post(message);
        }

        public bool logout(PlatformType platform)
        {
            signedIn = 0;
            return true;
        }

        public void getUserInfo(PlatformType platform)
        {
            Dictionary<string, object> account = platform == signedIn ? Account(platform) : null;
            List<object> list = new List<object>();
            if (account != null)
            {
                list.Add(new Dictionary<string, object> {
                    { "id", Text(account, "openID") }, { "nic", Text(account, "nick") }, { "gender", Text(account, "gender") },
                    { "avatarSmall", Text(account, "avatarSmall") }, { "avatarMiddle", Text(account, "avatarMiddle") },
                    { "avatarLarge", Text(account, "avatarLarge") } });
            }
            Dictionary<string, object> message = Message(PlatformAction.ACTION_USER_INFOR, platform, account != null ? CallBackStatus.STATUS_SUCCESS : CallBackStatus.STATUS_FAILED);
            message["list"] = list;
            Post(message);
        }

        public void getGameFriendsInfo(PlatformType platform)
        {
            Dictionary<string, object> account = platform == signedIn ? Account(platform) : null;
            Dictionary<string, object> message = Message(PlatformAction.ACTION_GAME_FRIENDS_INFO, platform, account != null ? CallBackStatus.STATUS_SUCCESS : CallBackStatus.STATUS_FAILED);
            message["list"] = account != null && account.ContainsKey("friends") ? account["friends"] as List<object> ?? new List<object>() : new List<object>();
            Post(message);
        }

        // Always unpaid: STATUS_FAILED, no payResult.
        public void purchase(PlatformType platform)
        {
            Post(Message(PlatformAction.ACTION_PAY, platform, CallBackStatus.STATUS_FAILED));
        }

        public string getVersionCode()
        {
            return "1";
        }

        public string getVersionName()
        {
            return "1.0";
        }

        private static Dictionary<string, object> Message(PlatformAction action, PlatformType platform, CallBackStatus status)
        {
            return new Dictionary<string, object> { { "action", (int)action }, { "status", (int)status }, { "platform", (int)platform } };
        }

        // The test account of that platform, read from the settings file at each call; null if there is none.
        private static Dictionary<string, object> Account(PlatformType platform)
        {
            string path = Path.Combine(Application.streamingAssetsPath, SettingsFile);
            Dictionary<string, object> settings = File.Exists(path) ? Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null;
            string key = platform == PlatformType.TencentQQ ? "QQ" : platform == PlatformType.WeChat ? "WX" : null;
            Dictionary<string, object> account = settings != null && key != null && settings.ContainsKey(key) ? settings[key] as Dictionary<string, object> : null;
            if (account == null)
                Debug.LogWarning("MSDK stand-in: no " + key + " test account in " + path);
            return account;
        }

        private static string Text(Dictionary<string, object> account, string key)
        {
            return account.ContainsKey(key) && account[key] != null ? account[key].ToString() : string.Empty;
        }

        private void Post(Dictionary<string, object> message)
        {
            if (objectName == null)
            {
                Debug.LogWarning("MSDK stand-in: no callback object set; answer dropped");
                return;
            }
            MSDKCallbackPump.Post(objectName, methodName, Json.Serialize(message));
        }
    }
}
