/*
 * UI-side copy of a cancel-create-game reply, holding the user id, reply type and target user id.
 */
using System;
using Login;

public class UICancelCreateGame
{
    private int _userId;

    public int userId
    {
        get { return _userId; }
        set { _userId = value; }
    }

    public enum ReplyType
    {
        OK = 1,
        Fail = 2,
    }

    private ReplyType _type;

    public ReplyType type
    {
        get { return _type; }
        set { _type = value; }
    }

    private int _targetUserId;

    public int targetUserId
    {
        get { return _targetUserId; }
        set { _targetUserId = value; }
    }

    public UICancelCreateGame()
    {
    }

    public UICancelCreateGame(ReplyCancelCreateGame replyMsg)
    {
        _userId = replyMsg.UserID;
        // The int is cast without checks, so a value such as 3 becomes an unnamed ReplyType rather
        // than OK or Fail.
        _type = (ReplyType)replyMsg.Type;
        _targetUserId = replyMsg.TargetUserID;
    }
}
