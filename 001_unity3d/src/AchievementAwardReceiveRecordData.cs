/*
 * Groups three string lists, one each for summary, PvE and PvP.
 */
using System.Collections.Generic;


public class AchievementAwardReceiveRecordData{

	public List<string> summaryList;
	public List<string> pveList;
	public List<string> pvpList;

}
