/*
 * Holds a player's achievement progress split into summary, PvE and PvP sections, each with a
 * status dictionary keyed by string. The constructors create every nested object, so no section,
 * dictionary or PvP counter starts null.
 */
using System.Collections.Generic;

public class AchievementInfoData{

	public class SummaryData
	{
		/// <summary>
		/// Maps a string key to an int status; it starts empty.
		/// </summary>
		public Dictionary<string, int> statusDict;
		public int score;
		public int totalScore;

		public SummaryData()
		{
			statusDict = new Dictionary<string, int>();
		}
	}
	
	public class PVEData
	{
		public Dictionary<string, int> statusDict;
		public int starNumGot;
		
		public PVEData()
		{
			statusDict = new Dictionary<string, int>();
		}
	}

	public class PVPData
	{
		public class ValueData
		{
			public int value;
			public string description;

			public ValueData(int param1, string param2)
			{
				value = 0;
				description = string.Empty;
			}
		}

		/// <summary>
		/// The PvP counters below are ValueData pairs, and the constructor creates each one with
		/// value 0 and an empty description.
		/// </summary>
		public Dictionary<string, int> statusDict;

		public ValueData total;
		public ValueData meleeTotal;
		public ValueData normalTotal;
		public ValueData won;
		public ValueData meleeWon;
		public ValueData normalWon;

		public ValueData singledTotal;
		public ValueData seizeTotal;
		public ValueData scoreTotal;
		public ValueData singledWon;
		public ValueData scoreWon;
		public ValueData seizeWon;
		public ValueData teamTotal;
		public ValueData teamWon;
		public ValueData score;

		public PVPData()
		{
			statusDict = new Dictionary<string, int>();
			total = new ValueData(0, string.Empty);
			meleeTotal = new ValueData(0, string.Empty);
			normalTotal = new ValueData(0, string.Empty);
			won = new ValueData(0, string.Empty);
			meleeWon = new ValueData(0, string.Empty);
			normalWon = new ValueData(0, string.Empty);

			singledTotal = new ValueData(0, string.Empty);
			seizeTotal = new ValueData(0, string.Empty);
			scoreTotal = new ValueData(0, string.Empty);
			singledWon = new ValueData(0, string.Empty);
			scoreWon = new ValueData(0, string.Empty);
			seizeWon = new ValueData(0, string.Empty);
			teamTotal = new ValueData(0, string.Empty);
			teamWon = new ValueData(0, string.Empty);
			score = new ValueData(0, string.Empty);
		}
	}

	public SummaryData summaryData;
	public PVEData pveData;
	public PVPData pvpData;

	/// <summary>
	/// Creates all three sections so callers can write into them right away.
	/// </summary>
	public AchievementInfoData()
	{
		summaryData = new SummaryData();
		pveData = new PVEData();
		pvpData = new PVPData();
	}
}
