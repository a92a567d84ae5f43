using UnityEngine;

/// <summary>
/// Small helpers: percent and millisecond conversions, a chance roll, and the PvP ladder level
/// texts. Ladder levels run from 1 to 18 in six groups of three stars (bronze, silver, gold,
/// platinum, aetherx, aether), as PanelPvP groups them.
/// </summary>
public static class Utils
{
    private const int LADDER_STARS_PER_GROUP = 3;

    private static readonly string[] LADDER_GROUP_NAMES = { "青铜", "白银", "黄金", "铂金", "星耀", "以太" };

    /// <summary>
    /// A percent value as a fraction: 20 gives 0.2.
    /// </summary>
    public static float Convert2Percent(float percent)
    {
        return percent / 100f;
    }

    public static float ConvertMs2S(int milliseconds)
    {
        return milliseconds / 1000f;
    }

    /// <summary>
    /// True with the given chance (0 never, 1 always).
    /// </summary>
    public static bool IsHit(float odds)
    {
        return Random.value < odds;
    }

    public static string getPvPLadderLevelNameByLevel(int level)
    {
        return getPvPLadderLevelPrefixNameByLevel(level) + getPvPLadderLevelStarByLevel(level) + "星";
    }

    public static string getPvPLadderLevelPrefixNameByLevel(int level)
    {
        return LADDER_GROUP_NAMES[(ClampLadderLevel(level) - 1) / LADDER_STARS_PER_GROUP];
    }

    public static string getPvPLadderLevelStarByLevel(int level)
    {
        return ((ClampLadderLevel(level) - 1) % LADDER_STARS_PER_GROUP + 1).ToString();
    }

    public static string getPvPLadderSpriteNameByLevel(int level)
    {
        return "sprite_ladder_level_" + ClampLadderLevel(level);
    }

    private static int ClampLadderLevel(int level)
    {
        return System.Math.Min(System.Math.Max(level, 1), LADDER_GROUP_NAMES.Length * LADDER_STARS_PER_GROUP);
    }
}
