/// <summary>
/// FWPropertiesDataPool holds the scene properties slot, which starts empty, and
/// FWPropertiesDataPoolServiceImpl builds the scene properties service once over that slot and
/// hands the same instance to every caller.
/// </summary>
public class FWPropertiesDataPool
{
    public FWPropertiesDataPool()
    {
        GameSceneProperties = null;
    }
    public IxleMexSceneProperties GameSceneProperties { get; private set; }
}

public class FWPropertiesDataPoolServiceImpl : FWIPropertiesPoolService
{
    public FWPropertiesDataPoolServiceImpl()
    {
        _propertiesPool = new FWPropertiesDataPool();

        // The pool's GameSceneProperties is still null here, so the service starts without data
        // and creates its own properties object on its first setter call.
        _gameScenePropertiesService = new IxleMexScenePropertiesServiceImpl(_propertiesPool.GameSceneProperties);
    }

    public FWIGameScenePropertiesService GameScenePropertiesService()
    {
        return _gameScenePropertiesService;
    }

    private readonly FWIGameScenePropertiesService _gameScenePropertiesService;
    private FWPropertiesDataPool _propertiesPool;
}
