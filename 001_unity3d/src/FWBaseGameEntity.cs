/// <summary>
/// Base MonoBehaviour for game entities: in Awake it takes the shared entity manager, registers
/// itself to receive a numeric id and creates its own buff manager, which Update ticks every frame;
/// DestroySelf unregisters the entity by that id.
/// </summary>
public class FWBaseGameEntity : UnityEngine.MonoBehaviour
{
    public FWEntityType EntityType { get; set; }

    public int EntityId { get; private set; }

    public IxleMexEntityManager EntityManager { get; private set; }

    public FWBuffManager BuffManager { get; private set; }

    public virtual void Awake()
    {
        EntityManager = IxleMexEntityManager.Instance;
        EntityId = EntityManager.RegisterEntity(this);
        BuffManager = new FWBuffManager(this);
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        BuffManager.Update();
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void DestroySelf()
    {
        EntityManager.RemoveEntity(EntityId);
    }
}
