// Stand-in for the MSDK bridge: its enums and callback data types, as UnityMSDK and the game read them.
using System.Collections.Generic;

namespace com.xd.FieldWarsEnterprise.msdk.unity3d
{
    // The game casts FWUIBindType (QQ = 1, WX = 2) straight to this type; 0 is "no platform".
    public enum PlatformType
    {
        TencentQQ = 1,
        WeChat = 2
    }

    public enum CallBackStatus
    {
        STATUS_SUCCESS = 0,
        STATUS_FAILED = 1,
        STATUS_ERROR = 2,
        STATUS_CANCEL = 3
    }

    // 0 (a callback without "action") is no action.
    public enum PlatformAction
    {
        ACTION_AUTHORIZING = 1,
        ACTION_AUTH = 2,
        ACTION_USER_INFOR = 3,
        ACTION_GAME_FRIENDS_INFO = 4,
        ACTION_SHARE = 5,
        ACTION_PAY = 6,
        ACTION_NEED_LOGIN = 7,
        ACTION_OTHER = 8
    }

    public class PersonInfo
    {
        public string openID;
        public string nicName;
        public string gender;
        public string avatarSmall;
        public string avatarMiddle;
        public string avatarLarge;
    }

    public class QQExtendData
    {
        public string openID;
        public string openKey;
        public string payToken;
        public string pf;
        public string pfKey;
        public string zoneID;
    }

    public class PurchaseInfo
    {
        public int payChannel;
        public int providerState;
        public int saveNum;
    }

    // data is a QQExtendData (authorization), a PurchaseInfo (payment) or a List<PersonInfo> (the rest).
    public class CallBackData
    {
        public PlatformType platform;
        public CallBackStatus status;
        public object data;

        public CallBackData() { }

        public CallBackData(PlatformType platform, PlatformAction action, CallBackStatus status, object data)
        {
            this.platform = platform;
            this.status = status;
            this.data = data;
        }
    }
}
