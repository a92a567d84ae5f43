using System.Collections.Generic;
using UnityEngine;
using com.xd.FieldWarsEnterprise.msdk.unity3d;

/// <summary>
/// Keeps the signed-in user's profile, the friends and the two rankings, and the QQ identity the
/// sign-in gave (person info, open key and payment fields, QQ friends' open ids).
/// </summary>
public class FWUserManager
{
    private static FWUserManager _instance;

    private List<FWUIUserData> _listFriends = new List<FWUIUserData>();

    public static FWUserManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new FWUserManager();
        }
        return _instance;
    }

    public FWUIBindType bindType { get; set; }

    private const string KEY_PERSON_INFO = "PersonInfo";

    /// <summary>
    /// The SDK's profile of the signed-in account, cached in PlayerPrefs for a later start on which
    /// the SDK still holds the sign-in; null when none is cached.
    /// </summary>
    public PersonInfo personInfo
    {
        get
        {
            Dictionary<string, object> cached = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(KEY_PERSON_INFO)) as Dictionary<string, object>;
            if (cached == null)
            {
                return null;
            }
            PersonInfo info = new PersonInfo();
            info.openID = cached["openID"] as string;
            info.nicName = cached["nicName"] as string;
            info.gender = cached["gender"] as string;
            return info;
        }
        set
        {
            if (value == null)
            {
                PlayerPrefs.DeleteKey(KEY_PERSON_INFO);
                return;
            }
            PlayerPrefs.SetString(KEY_PERSON_INFO, MiniJSON.Json.Serialize(new Dictionary<string, object> {
                { "openID", value.openID }, { "nicName", value.nicName }, { "gender", value.gender } }));
        }
    }

    public QQExtendData QExtendData { get; set; }

    public List<string> listQQFriends { get; set; }

    /// <summary>
    /// The signed-in user's profile.
    /// </summary>
    public FWUIUserData SelfData { get; set; }

    /// <summary>
    /// Time.time when the friends list was last set, from which the friends' countdowns run.
    /// </summary>
    public float LastGetUserFriendsTime { get; private set; }

    public List<FWUIUserData> ListFriends
    {
        get { return _listFriends; }
        set
        {
            _listFriends = value;
            LastGetUserFriendsTime = Time.time;
        }
    }

    public List<UIUserRankItem> ListRankFriends { get; set; } = new List<UIUserRankItem>();

    public List<UIUserRankItem> ListRankGlobal { get; set; } = new List<UIUserRankItem>();

    public FWUIUserData GetUserData()
    {
        return SelfData;
    }

    /// <summary>
    /// The signed-in user or one of the friends; null for anyone else.
    /// </summary>
    public FWUIUserData GetUserData(int id)
    {
        if (SelfData != null && SelfData.id == id)
        {
            return SelfData;
        }
        return GetFriendDataById(id);
    }

    public FWUIUserData GetFriendDataById(int id)
    {
        if (_listFriends != null)
        {
            foreach (FWUIUserData friend in _listFriends)
            {
                if (friend.id == id)
                {
                    return friend;
                }
            }
        }
        return null;
    }

    public Dictionary<int, FWUIUserData> GetMyFriends()
    {
        Dictionary<int, FWUIUserData> friends = new Dictionary<int, FWUIUserData>();
        if (_listFriends != null)
        {
            foreach (FWUIUserData friend in _listFriends)
            {
                friends[friend.id] = friend;
            }
        }
        return friends;
    }

    public bool HasValidUserData()
    {
        return SelfData != null && SelfData.id > 0;
    }

    /// <summary>
    /// Adds the QQ fields that coin and purchase requests carry; nothing without a QQ sign-in.
    /// </summary>
    public void GetQQExtendInfo(ref Dictionary<string, object> param)
    {
        if (QExtendData == null)
        {
            return;
        }
        param["openid"] = QExtendData.openID;
        param["openkey"] = QExtendData.openKey;
        param["pf"] = QExtendData.pf;
        param["pfkey"] = QExtendData.pfKey;
        param["pay_token"] = QExtendData.payToken;
        param["zoneid"] = QExtendData.zoneID;
    }

    /// <summary>
    /// Forgets the user, friends, rankings and QQ identity on sign-out.
    /// </summary>
    public void ClearMyUserInfoCache()
    {
        SelfData = null;
        personInfo = null;
        QExtendData = null;
        listQQFriends = null;
        ListFriends = new List<FWUIUserData>();
        ListRankFriends = new List<UIUserRankItem>();
        ListRankGlobal = new List<UIUserRankItem>();
    }
}
