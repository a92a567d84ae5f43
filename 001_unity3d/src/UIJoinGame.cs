/// <summary>
/// Holds a join-game request for the UI: a game session id, the user id, a JoinGameType and the
/// inviting user's id, each behind a plain get/set property.
/// </summary>
public class UIJoinGame
{
    private long _gameSessionId;

    public long gameSessionId
    {
        get { return _gameSessionId; }
        set { _gameSessionId = value; }
    }

    private int _userId;

    public int userId
    {
        get { return _userId; }
        set { _userId = value; }
    }

    private JoinGameType _type;

    public JoinGameType type
    {
        get { return _type; }
        set { _type = value; }
    }

    private int _inviteUserId;

    public int inviteUserId
    {
        get { return _inviteUserId; }
        set { _inviteUserId = value; }
    }
}
