/// <summary>
/// Bridge to iOS Game Center. This platform has no Game Center, so authentication never starts.
/// </summary>
public class GameCenterManager
{
    private static GameCenterManager _instance;

    public static GameCenterManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameCenterManager();
        }
        return _instance;
    }

    public void StartAuthenticate()
    {
        Logs.Log("GameCenterManager.StartAuthenticate: no Game Center on this platform", LogLevel.NORMAL);
    }
}
