/*
 * Settings page with Back and Bind buttons: Back reports to UIManager, and Bind starts a Weibo
 * login passing "SettingsPage". The public Did... methods take result strings. After auth, a
 * present access token leads to a user-info request. The user-info result stores the large avatar
 * URL, refreshes the avatar and requests friends. The friends result becomes a list of non-empty
 * friend names. An "error" key in either JSON result clears stored Weibo data and stops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SettingsPage : UIPageBase
{
    private Transform myTransform; 
    private GameObject backButton;
    private GameObject bindButton;

	void Start () {

        myTransform = transform;

        backButton = myTransform.FindChild("BackButton").gameObject;
        bindButton = myTransform.FindChild("BindButton").gameObject;

        // Assigning onClick replaces any handler already on these objects instead of adding one.
        UIEventListener.Get(backButton).onClick = HandleEvent;
        UIEventListener.Get(bindButton).onClick = HandleEvent;
	}

    //处理事件
    private void HandleEvent(GameObject obj)
    {
        if (obj.name.Equals("BackButton"))
        {
            UIManager.GetInstance().HandleSettingsPageEvent(SettingsPageEvent.Back);
        }
        else if (obj.name.Equals("BindButton"))
        {
            WeiboTool.Login("SettingsPage");
        }
    }

    #region 微博
    //授权result
    public void DidCompleteAuth(string result)
    {
        //是否授权显示
        if (WeiboTool.CheckWeiboAccessToken())
        {
            // Without an access token, the auth result is ignored.
            WeiboTool.RequestUserInfo("SettingsPage");
        }
        else
        { 
        }
    }

    //取个人信息result
    public void DidCompleteRequestUserInfo(string result)
    {
        if (result == null || result.Length == 0)
        {
            //没有昵称，授权失败
        }
        else
        {
            // The result is treated as a JSON object; the as-cast gives null for any other shape.
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;

            if (dic.ContainsKey("error"))
            {
                FWPlayerPrefs.ClearWeibo();
                return;
            }

            string nickname = dic["name"] as string;
   
            //发获取好友请求
            WeiboTool.RequestFriends("SettingsPage");

            //头像更新
            string avatarUrl = dic["avatar_large"] as string;
            FWPlayerPrefs.SetWeiboAvatarUrl(avatarUrl);
            WeiboTool.UpdateWeiboAvatar(null);

        }
    }
    
    //获取用户好友列表
    public void DidCompleteRequestFriends(string result)
    {
        if (result == null || result.Length == 0)
        {
            //没有网络
        }
        else
        {
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
            if (dic.ContainsKey("error"))
            {
                FWPlayerPrefs.ClearWeibo();
                return;
            }
            List<object> users = dic["users"] as List<object>;
            if (users == null || users.Count == 0)
            {
                //没有好友
            }
            else
            {
                List<string> userNameList = new List<string>();

                users.ForEach(delegate(object user)
                {
                    Dictionary<string, object> userInfo = user as Dictionary<string, object>;
                    string friendNickName = userInfo["name"] as string;
                    // Entries with a null or empty name are left out of the list.
                    if (friendNickName != null && friendNickName.Length != 0)
                        userNameList.Add(friendNickName);
                });

                if (userNameList.Count != 0)
                {
                }
            }
        }
    }
    #endregion

    // 销毁自己
    public void DestroySelf()
    {
        GameObject.Destroy(this.gameObject);
    }
}
