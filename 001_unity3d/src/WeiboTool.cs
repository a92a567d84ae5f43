using UnityEngine;

/// <summary>
/// Bridge to the Sina Weibo SDK. This platform has no Weibo SDK: no access token is ever held, the
/// requests reach no service and send no reply to the page, and no avatar is available.
/// </summary>
public class WeiboTool
{
    public delegate void OnGetWeiboAvatarCompleted(Texture2D texture);

    public static bool CheckWeiboAccessToken()
    {
        return false;
    }

    public static void Login(string from)
    {
        NotAvailable("Login", from);
    }

    public static void RequestUserInfo(string from)
    {
        NotAvailable("RequestUserInfo", from);
    }

    public static void RequestFriends(string from)
    {
        NotAvailable("RequestFriends", from);
    }

    public static void ShareGame(string from)
    {
        NotAvailable("ShareGame", from);
    }

    /// <summary>
    /// Answers with no texture.
    /// </summary>
    public static void GetWeiboAvatar(OnGetWeiboAvatarCompleted onCompleted)
    {
        if (onCompleted != null)
        {
            onCompleted(null);
        }
    }

    /// <summary>
    /// Answers with no texture.
    /// </summary>
    public static void UpdateWeiboAvatar(OnGetWeiboAvatarCompleted onCompleted)
    {
        GetWeiboAvatar(onCompleted);
    }

    private static void NotAvailable(string request, string from)
    {
        Logs.Log("WeiboTool." + request + " from " + from + ": no Weibo SDK on this platform", LogLevel.NORMAL);
    }
}
