/*
 * Groups a building type with the list of its per-building data entries.
 */
using System.Collections.Generic;


public class UIBuildData
{
    public BuildType _BuildType;
    public List<BuildData> BuildInfo;
}
