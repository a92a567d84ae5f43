/*
 * Holds the settings of one match scene as settable properties: faction, game mode, type, team
 * mode, operation level, group, map, players, factions and session id. The constructor starts both
 * lists empty rather than null.
 */
using System.Collections.Generic;

public class IxleMexSceneProperties  {
	public FWUIFactionColor Faction { get; set; }
	public FWUIGameMode GameMode { get; set; }
	public FWUIGameType GameType { get; set; }
	public int GroupId { get; set; }
	public OperationLevel OperationLevel { get; set; }
	public FWUIGameTeamMode TeamMode { get; set; }
	public List<FWUserData_War_Static> UserList { get; set; }
	public List<FWUIFactionColor> FactionList { get; set; }
	public int MapId { get; set; }
	public Map MapInfo { get; set; }
	public long GameSessionId { get; set; }
	public IxleMexSceneProperties()
	{
		this.UserList = new List<FWUserData_War_Static>();
		this.FactionList = new List<FWUIFactionColor>();
	}
}
