/// <summary>
/// Leaving the campaign: the manager takes down its views and itself.
/// </summary>
public class PVEManager_StateDestroy : PVEState<PVEManager>
{
    private static PVEManager_StateDestroy instance;

    public PVEManager_StateDestroy()
    {
    }

    public static PVEManager_StateDestroy Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVEManager_StateDestroy();
            }
            return instance;
        }
    }

    public override void Enter(PVEManager manager)
    {
        manager.DestroySelf();
    }
}
