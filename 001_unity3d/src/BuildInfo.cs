/// <summary>
/// Holds one integer camp identifier and has no behaviour of its own.
/// </summary>
public class BuildInfo
{
    public int CampId;
}
