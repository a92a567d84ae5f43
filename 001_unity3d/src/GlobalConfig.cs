/*
 * Holds settings shared across the process as static fields: the app version with a check of
 * whether a given version is newer, the server address and port, tower upgrade and type-change
 * costs, soldier stats, tech increments and equipment stats. LoadConfigOfLua.CacheToGlobalConfig
 * fills every int field and LISTEN_ADDR from the key of the same name in config.lua. Until that
 * runs, they hold the type defaults of 0 or null.
 */
using System;

public static class GlobalConfig
{
    /// <summary>
    /// CompareAppVersion compares against this value. If it doesn't split into three integer parts,
    /// that method returns false for any input.
    /// </summary>
    public static string APP_VERSION = "1.0.9";

    /// <summary>
    /// 比较两个格式正确的版本号的大小
    /// </summary>
    /// <param name="version">参考的版本号</param>
    /// <returns>true if "version" > APP_VERSION</returns>
    public static bool CompareAppVersion(string version)
    {
        // Returns true only when the given version is newer. Null or empty input, a count of parts
        // other than three, or a part that isn't an int all give false, so bad input doesn't count
        // as newer.
        if (version == null || version.Equals(string.Empty))
            return false;
        //version like "1.0.2"
        string[] versionArr = version.Split(new Char[] {'.'});
        if (versionArr.Length != 3)
            return false;

        //APP_VERSION like "1.0.2"
        string[] currentVersionArr = APP_VERSION.Split(new Char[] { '.' });
        if (currentVersionArr.Length != 3)
            return false;

        int versionNumber = 0;
        int appVersionNumber = 0;
        bool parseSuccess = false;

        // Parts are compared from left to right, and the first unequal pair decides. Parts after
        // the deciding one are never parsed.
        for (int i = 0; i < 3; i++)
        {
            parseSuccess = Int32.TryParse(versionArr[i], out versionNumber);
            if (!parseSuccess)
                return false;

            parseSuccess = Int32.TryParse(currentVersionArr[i], out appVersionNumber);
            if (!parseSuccess)
                return false;

            // Example: "1.1.0" against "1.0.9". The first parts 1 and 1 tie, then 1 > 0 in the
            // second part, so the result is true. An equal version ends the loop and returns
            // false.
            if (versionNumber > appVersionNumber)
                return true;
            else if (versionNumber < appVersionNumber)
                return false;
        }
        return false;
    }

    //服务器地址及端口
	public static string LISTEN_ADDR;
    /// <summary>
    /// Filled through the int reader. LISTEN_ADDR above is read through the string reader, which
    /// leaves it null when the config value isn't a string.
    /// </summary>
    public static int LISTEN_PORT;

    //建筑物的生命
    public static int HP;

    /// <summary>
    /// Read as a plain int from the AI_MODE key; nothing here gives its values a meaning.
    /// </summary>
    public static int AI_MODE;
    
    //生产塔升到2级的时候需要兵力
	public static int PRODUCATION_TOWER_T2L_NEED_SOLDIERS;

    //生产塔升到2级的时候需要升级次数
    public static int PRODUCATION_TOWER_T2L_NEED_TIMES;

    //生产塔升到3级的时候需要兵力
    public static int PRODUCATION_TOWER_T3L_NEED_SOLDIERS;

    //生产塔升到3级的时候需要升级次数
    public static int PRODUCATION_TOWER_T3L_NEED_TIMES;

    //生产塔升到4级的时候需要兵力
    public static int PRODUCATION_TOWER_T4L_NEED_SOLDIERS;

    //生产塔升到4级的时候需要升级次数
    public static int PRODUCATION_TOWER_T4L_NEED_TIMES;

    //进攻塔升到2级的时候需要兵力
    public static int ATTACK_TOWER_T2L_NEED_SOLDIERS;

    //进攻塔升到2级的时候需要升级次数
    public static int ATTACK_TOWER_T2L_NEED_TIMES;

    //变更类型为生产塔需要兵力
    public static int CHANGE_TYPE_TO_PRODUCATION_TOWER_NEED_SOLDIERS;

    //变更类型为生产塔需要时间
    public static int CHANGE_TYPE_TO_PRODUCATION_TOWER_NEED_TIMES;
    
    //变更类型为进攻塔需要兵力
    public static int CHANGE_TYPE_TO_ATTACK_TOWER_NEED_SOLDIERS;

    //变更类型为进攻塔需要时间
    public static int CHANGE_TYPE_TO_ATTACK_TOWER_NEED_TIMES;

    //变更类型为科技塔需要兵力
    public static int CHANGE_TYPE_TO_TECHNOLOGY_TOWER_NEED_SOLDIERS;

    //变更类型为科技塔需要时间
    public static int CHANGE_TYPE_TO_TECHNOLOGY_TOWER_NEED_TIMES;

    //1级小兵的进攻
	public static int L1_SOLDIER_ATTACK;

    //各塔1级生产的士兵的防御力
    public static int L1_SOLDIER_DEFENSE;

    //2级小兵的进攻
    public static int L2_SOLDIER_ATTACK;

    //各塔2级生产的士兵的防御力
    public static int L2_SOLDIER_DEFENSE;

    //3级小兵的进攻
    public static int L3_SOLDIER_ATTACK;

    //各塔3级生产的士兵的防御力
    public static int L3_SOLDIER_DEFENSE;

    //4级小兵的进攻
    public static int L4_SOLDIER_ATTACK;

    //各塔4级生产的士兵的防御力
    public static int L4_SOLDIER_DEFENSE;

    //满分
    public static int FULL_MARKS;

    //同步数据的间隔
	public static int SYNC_GAME_DATA_INTERVAL;

    //用户防守上兵科技一二三级增量
    public static int DEFENSE_SPECIALIST_L1;
    /// <summary>
    /// The three DEFENSE_SPECIALIST levels are separate keys in config.lua, read one by one.
    /// </summary>
    public static int DEFENSE_SPECIALIST_L2;
    public static int DEFENSE_SPECIALIST_L3;

    //用户进攻上兵科技一二三级增量
    public static int ATTACK_SPECIALIST_L1;
    /// <summary>
    /// The ATTACK_SPECIALIST levels are read the same way, one key per level.
    /// </summary>
    public static int ATTACK_SPECIALIST_L2;
    public static int ATTACK_SPECIALIST_L3;

    //用户移动速度上兵增量
    public static int MOVE_SPEED_L1;
    /// <summary>
    /// The MOVE_SPEED levels are also separate keys, each read as an int.
    /// </summary>
    public static int MOVE_SPEED_L2;
    public static int MOVE_SPEED_L3;

    //用户单个生产塔的人口上限的激化增量
    public static int POPULATION_CAPS_L1;
    /// <summary>
    /// Only two POPULATION_CAPS levels exist as fields and keys.
    /// </summary>
    public static int POPULATION_CAPS_L2;

    //用户生产小兵增量
    public static int PRODUCE_SPECIALIST;

    //用户进攻科技：进攻力提升增量
    public static int TECHNOLOGY_ATTACK_SPECIALIST_L1;
    /// <summary>
    /// Like the defense pair below, this tech increment has two levels.
    /// </summary>
    public static int TECHNOLOGY_ATTACK_SPECIALIST_L2;

    //用户进攻科技：防守力提升增量
    public static int TECHNOLOGY_DEFENSE_SPECIALIST_L1;
    public static int TECHNOLOGY_DEFENSE_SPECIALIST_L2;
    
    /// <summary>
    /// GUNPOWDER values are ints read from their own config keys, like the other tower and soldier
    /// settings.
    /// </summary>
    public static int GUNPOWDER_ATTACK_SCOPE;

    public static int GUNPOWDER_ATTACK_SPEED;

    ////运营活动相关
    //建筑升级时间的那个运营活动
    public static int BUILDING_UPGRADE_TIME_SPECIALIST;
    //建筑升级的人口的那个运营活动
    public static int BUILDING_UPGRADE_POPULATION_SPECIALIST;

    /////////////////////////////////新的数据配置///////////////////////////////////////
    //ad装备D类武器的数值
    public static float D_WEAPON_S_1_ATTACK;
    /// <summary>
    /// Each grade letter has twelve floats: weapon attack, armor defense, shoes speed and accessory
    /// surge cycle, each in three variants.
    /// </summary>
    public static float D_WEAPON_S_2_ATTACK;
    public static float D_WEAPON_S_3_ATTACK;
    public static float D_ARMOR_S_1_DEFENSE;
    public static float D_ARMOR_S_2_DEFENSE;
    public static float D_ARMOR_S_3_DEFENSE;
    public static float D_SHOES_S_1_SPEED;
    public static float D_SHOES_S_2_SPEED;
    public static float D_SHOES_S_3_SPEED;
    public static float D_ACCESSORIES_S_1_SURGE_CYCLE;
    public static float D_ACCESSORIES_S_2_SURGE_CYCLE;
    public static float D_ACCESSORIES_S_3_SURGE_CYCLE;

    //以上1、2、3代表的是等级类型、然后S是Toyune中的Superior优等品的意思！

    //ad装备C类武器的数值
    public static float C_WEAPON_S_1_ATTACK;
    /// <summary>
    /// This C group follows the same twelve-field layout as D.
    /// </summary>
    public static float C_WEAPON_S_2_ATTACK;
    public static float C_WEAPON_S_3_ATTACK;
    public static float C_ARMOR_S_1_DEFENSE;
    public static float C_ARMOR_S_2_DEFENSE;
    public static float C_ARMOR_S_3_DEFENSE;
    public static float C_SHOES_S_1_SPEED;
    public static float C_SHOES_S_2_SPEED;
    public static float C_SHOES_S_3_SPEED;
    public static float C_ACCESSORIES_S_1_SURGE_CYCLE;
    public static float C_ACCESSORIES_S_2_SURGE_CYCLE;
    public static float C_ACCESSORIES_S_3_SURGE_CYCLE;

    //ad装备B类武器的数值
    public static float B_WEAPON_S_1_ATTACK;
    /// <summary>
    /// The B group uses the same layout.
    /// </summary>
    public static float B_WEAPON_S_2_ATTACK;
    public static float B_WEAPON_S_3_ATTACK;
    public static float B_ARMOR_S_1_DEFENSE;
    public static float B_ARMOR_S_2_DEFENSE;
    public static float B_ARMOR_S_3_DEFENSE;
    public static float B_SHOES_S_1_SPEED;
    public static float B_SHOES_S_2_SPEED;
    public static float B_SHOES_S_3_SPEED;
    public static float B_ACCESSORIES_S_1_SURGE_CYCLE;
    public static float B_ACCESSORIES_S_2_SURGE_CYCLE;
    public static float B_ACCESSORIES_S_3_SURGE_CYCLE;


    //ad装备A类武器的数值
    public static float A_WEAPON_S_1_ATTACK;
    /// <summary>
    /// The A group uses the same layout.
    /// </summary>
    public static float A_WEAPON_S_2_ATTACK;
    public static float A_WEAPON_S_3_ATTACK;
    public static float A_ARMOR_S_1_DEFENSE;
    public static float A_ARMOR_S_2_DEFENSE;
    public static float A_ARMOR_S_3_DEFENSE;
    public static float A_SHOES_S_1_SPEED;
    public static float A_SHOES_S_2_SPEED;
    public static float A_SHOES_S_3_SPEED;
    public static float A_ACCESSORIES_S_1_SURGE_CYCLE;
    public static float A_ACCESSORIES_S_2_SURGE_CYCLE;
    public static float A_ACCESSORIES_S_3_SURGE_CYCLE;

    //ad装备S类武器的数值
    public static float S_WEAPON_S_1_ATTACK;
    /// <summary>
    /// The S group uses the same layout.
    /// </summary>
    public static float S_WEAPON_S_2_ATTACK;
    public static float S_WEAPON_S_3_ATTACK;
    public static float S_ARMOR_S_1_DEFENSE;
    public static float S_ARMOR_S_2_DEFENSE;
    public static float S_ARMOR_S_3_DEFENSE;
    public static float S_SHOES_S_1_SPEED;
    public static float S_SHOES_S_2_SPEED;
    public static float S_SHOES_S_3_SPEED;
    public static float S_ACCESSORIES_S_1_SURGE_CYCLE;
    public static float S_ACCESSORIES_S_2_SURGE_CYCLE;
    public static float S_ACCESSORIES_S_3_SURGE_CYCLE;
}
