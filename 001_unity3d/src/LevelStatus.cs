/// <summary>
/// Values are ordered by progress from locked to max level; keep the numbers if they are stored or
/// compared.
/// </summary>
public enum LevelStatus
{
    /// <summary>
    /// 已经锁住
    /// </summary>
    Locked = 0,
    /// <summary>
    /// 可以解锁
    /// </summary>
    CanUnLocked = 1,
    /// <summary>
    /// 可以升级
    /// </summary>
    CanLevelUp = 2,
    /// <summary>
    /// 满级
    /// </summary>
    NoLevelUp = 3
};
