/*
 * Converts an invite-state notification into UI data: user, session, type, creator, creation time,
 * joined user and buff list. The buffs are converted one by one into UIPropsItem objects.
 */
using System;
using System.Collections.Generic;
using Login;

public class UINotifyJoinGame
{
    private int _userId;

    public int userId
    {
        get { return _userId; }
        set { _userId = value; }
    }

    private long _gameSessionId;

    public long gameSessionId
    {
        get { return _gameSessionId; }
        set { _gameSessionId = value; }
    }

    private NotifyJoinGameType _type;

    public NotifyJoinGameType type
    {
        get { return _type; }
        set { _type = value; }
    }

    private int _createUserId;

    public int createUserId
    {
        get { return _createUserId; }
        set { _createUserId = value; }
    }

    private int _createTime;

    public int createTime
    {
        get { return _createTime; }
        set { _createTime = value; }
    }

    private int _joinedUserId;

    public int joinedUserId
    {
        get { return _joinedUserId; }
        set { _joinedUserId = value; }
    }

    private List<UIPropsItem> _listBuffs;

    public List<UIPropsItem> listBuffs
    {
        get { return _listBuffs; }
        set { _listBuffs = value; }
    }

    public UINotifyJoinGame()
    {
        _listBuffs = new List<UIPropsItem>();
    }

    /// <summary>
    /// This constructor does not run the default one, so the buff list stays null when the message
    /// carries no buffs.
    /// </summary>
    public UINotifyJoinGame(NotifyUserInviteState notifyData)
    {
        _userId = notifyData.userID;
        _gameSessionId = notifyData.GameSessionID;
        // Unchecked cast, so an int with no named NotifyJoinGameType member is kept as it is.
        _type = (NotifyJoinGameType)notifyData.Type;
        _createUserId = notifyData.CreateUserID;
        // A non-positive creation time or joined user id is skipped, leaving the field at 0; for
        // example, JoinedUserID -1 stores 0.
        if (notifyData.CreateTime > 0)
        {
            _createTime = notifyData.CreateTime;
        }
        if (notifyData.JoinedUserID > 0)
        {
            _joinedUserId = notifyData.JoinedUserID;
        }
        if (notifyData.Buffs != null)
        {
            _listBuffs = new List<UIPropsItem>();
            // An empty source list gives an empty, non-null buff list.
            if (notifyData.Buffs.Count > 0)
            {
                foreach (User.PropsItem item in notifyData.Buffs)
                {
                    UIPropsItem uiItem = new UIPropsItem(item);
                    _listBuffs.Add(uiItem);
                }
            }
        }
    }
}
