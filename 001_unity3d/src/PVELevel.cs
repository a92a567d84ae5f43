/// <summary>
/// Holds a PVE level id together with its locked status.
/// </summary>
public class PVELevel
{
	public PVELevel (int levelId, FWPVELevelLockedStatus status)
	{
		this.LevelId = levelId;
		this.LockedStatus = status;
	}

	public int LevelId { get; set; }

	public FWPVELevelLockedStatus LockedStatus { get; set; }
}
