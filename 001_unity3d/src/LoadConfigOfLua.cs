/*
 * Loads config.lua through UniLua and copies its fields into GlobalConfig, then refreshes them
 * from the server. Awake runs Load on the local file, so values exist before Start sends a
 * GlobalConfig HTTP request. A response without an Error key updates the file, runs Load again and
 * destroys the GameObject. Load builds a fresh Lua state, runs the file and expects the returned
 * table at stack index 1. CacheToGlobalConfig then reads that table key by key through the two
 * GetFieldValue helpers.
 */
using UnityEngine;
using UniLua;

public class LoadConfigOfLua : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and replaced by each Load, so the helpers read from whichever state
    /// was made last.
    /// </summary>
    private static ILuaState Lua = null;
    
    void Awake()
    {
        Load();
    }
    void Start()
    {
        UpdateConfig();
    }

    /// <summary>
    /// 从服务器下载config文件，替换下载目录下的对应文件并重新缓存全局配置
    /// </summary>
    private void UpdateConfig()
    {
        // The callback runs when the response arrives. If the response holds an Error key, nothing
        // changes and this object stays alive with the values loaded in Awake.
        FWHttpController.Instance.SendRequest(FWHTTPRequestType.GlobalConfig,
          (result) =>
          {
              if (!result.ContainsKey("Error"))
              {
                  // The file is updated before Load so the reload reads the new contents.
                  // Destroying the object last means it handles one successful update.
                  FileIOHandler.GetInstance().UpdateConfigFile("config.lua");
                  Load();
                  Destroy(this.gameObject);
              }
          });
    }

    /// <summary>
    /// 读取config.lua文件
    /// </summary>
    /// <returns>操作结果</returns>
    public bool Load()
    {
        string luaCfgFile = "config.lua";

        // A new state starts with an empty stack, so the table returned by the file lands at index
        // 1, the index the helpers read from.
        Lua = LuaAPI.NewState();
        Lua.L_OpenLibs();
        // L_DoFile both loads and runs the chunk. Any status other than LUA_OK means a load or run
        // error, and GlobalConfig is left as it was.
        ThreadStatus status = Lua.L_DoFile(luaCfgFile);
        if (status != ThreadStatus.LUA_OK)
        {
            Debug.LogError("Load Lua File Error!");
            return false;
        }
        // The file must return a table. If it returns nothing or a non-table value, Load stops
        // here before any field is copied.
        if (!Lua.IsTable(-1))
        {
            Debug.LogError("Load Lua File Error!");
            return false;
        }
        CacheToGlobalConfig();
        return true;
    }

    /// <summary>
    /// 将配置文件缓存到全局配置文件中
    /// </summary>
    private void CacheToGlobalConfig()
    {
        // Each key name matches the GlobalConfig field it fills. A missing or misspelled key reads
        // as nil, which gives 0 for the int fields.
        GlobalConfig.ATTACK_SPECIALIST_L1 = this.GetFieldValue_Int("ATTACK_SPECIALIST_L1");
        GlobalConfig.ATTACK_SPECIALIST_L2 = this.GetFieldValue_Int("ATTACK_SPECIALIST_L2");
        GlobalConfig.ATTACK_SPECIALIST_L3 = this.GetFieldValue_Int("ATTACK_SPECIALIST_L3");
        GlobalConfig.ATTACK_TOWER_T2L_NEED_SOLDIERS = this.GetFieldValue_Int("ATTACK_TOWER_T2L_NEED_SOLDIERS");
        GlobalConfig.ATTACK_TOWER_T2L_NEED_TIMES = this.GetFieldValue_Int("ATTACK_TOWER_T2L_NEED_TIMES");
        GlobalConfig.BUILDING_UPGRADE_POPULATION_SPECIALIST = this.GetFieldValue_Int("BUILDING_UPGRADE_POPULATION_SPECIALIST");
        GlobalConfig.BUILDING_UPGRADE_TIME_SPECIALIST = this.GetFieldValue_Int("BUILDING_UPGRADE_TIME_SPECIALIST");
        GlobalConfig.CHANGE_TYPE_TO_ATTACK_TOWER_NEED_SOLDIERS = this.GetFieldValue_Int("CHANGE_TYPE_TO_ATTACK_TOWER_NEED_SOLDIERS");
        GlobalConfig.CHANGE_TYPE_TO_ATTACK_TOWER_NEED_TIMES = this.GetFieldValue_Int("CHANGE_TYPE_TO_ATTACK_TOWER_NEED_TIMES");
        GlobalConfig.CHANGE_TYPE_TO_PRODUCATION_TOWER_NEED_SOLDIERS = this.GetFieldValue_Int("CHANGE_TYPE_TO_PRODUCATION_TOWER_NEED_SOLDIERS");
        GlobalConfig.CHANGE_TYPE_TO_PRODUCATION_TOWER_NEED_TIMES = this.GetFieldValue_Int("CHANGE_TYPE_TO_PRODUCATION_TOWER_NEED_TIMES");
        GlobalConfig.CHANGE_TYPE_TO_TECHNOLOGY_TOWER_NEED_SOLDIERS = this.GetFieldValue_Int("CHANGE_TYPE_TO_TECHNOLOGY_TOWER_NEED_SOLDIERS");
        GlobalConfig.CHANGE_TYPE_TO_TECHNOLOGY_TOWER_NEED_TIMES = this.GetFieldValue_Int("CHANGE_TYPE_TO_TECHNOLOGY_TOWER_NEED_TIMES");
        GlobalConfig.DEFENSE_SPECIALIST_L1 = this.GetFieldValue_Int("DEFENSE_SPECIALIST_L1");
        GlobalConfig.DEFENSE_SPECIALIST_L2 = this.GetFieldValue_Int("DEFENSE_SPECIALIST_L2");
        GlobalConfig.DEFENSE_SPECIALIST_L3 = this.GetFieldValue_Int("DEFENSE_SPECIALIST_L3");
        GlobalConfig.FULL_MARKS = this.GetFieldValue_Int("FULL_MARKS");
        GlobalConfig.GUNPOWDER_ATTACK_SCOPE = this.GetFieldValue_Int("GUNPOWDER_ATTACK_SCOPE");
        GlobalConfig.GUNPOWDER_ATTACK_SPEED = this.GetFieldValue_Int("GUNPOWDER_ATTACK_SPEED");
        GlobalConfig.HP = this.GetFieldValue_Int("HP");
        GlobalConfig.AI_MODE = this.GetFieldValue_Int("AI_MODE");
        GlobalConfig.L1_SOLDIER_ATTACK = this.GetFieldValue_Int("L1_SOLDIER_ATTACK");
        GlobalConfig.L1_SOLDIER_DEFENSE = this.GetFieldValue_Int("L1_SOLDIER_DEFENSE");
        GlobalConfig.L2_SOLDIER_ATTACK = this.GetFieldValue_Int("L2_SOLDIER_ATTACK");
        GlobalConfig.L2_SOLDIER_DEFENSE = this.GetFieldValue_Int("L2_SOLDIER_DEFENSE");
        GlobalConfig.L3_SOLDIER_ATTACK = this.GetFieldValue_Int("L3_SOLDIER_ATTACK");
        GlobalConfig.L3_SOLDIER_DEFENSE = this.GetFieldValue_Int("L3_SOLDIER_DEFENSE");
        GlobalConfig.L4_SOLDIER_ATTACK = this.GetFieldValue_Int("L4_SOLDIER_ATTACK");
        GlobalConfig.L4_SOLDIER_DEFENSE = this.GetFieldValue_Int("L4_SOLDIER_DEFENSE");
        // The one string field, read through the helper that checks the value's type.
        GlobalConfig.LISTEN_ADDR = this.GetFieldValue_String("LISTEN_ADDR");
        GlobalConfig.LISTEN_PORT = this.GetFieldValue_Int("LISTEN_PORT");
        GlobalConfig.MOVE_SPEED_L1 = this.GetFieldValue_Int("MOVE_SPEED_L1");
        GlobalConfig.MOVE_SPEED_L2 = this.GetFieldValue_Int("MOVE_SPEED_L2");
        GlobalConfig.MOVE_SPEED_L3 = this.GetFieldValue_Int("MOVE_SPEED_L3");
        GlobalConfig.POPULATION_CAPS_L1 = this.GetFieldValue_Int("POPULATION_CAPS_L1");
        GlobalConfig.POPULATION_CAPS_L2 = this.GetFieldValue_Int("POPULATION_CAPS_L2");
        GlobalConfig.PRODUCATION_TOWER_T2L_NEED_SOLDIERS = this.GetFieldValue_Int("PRODUCATION_TOWER_T2L_NEED_SOLDIERS");
        GlobalConfig.PRODUCATION_TOWER_T2L_NEED_TIMES = this.GetFieldValue_Int("PRODUCATION_TOWER_T2L_NEED_TIMES");
        GlobalConfig.PRODUCATION_TOWER_T3L_NEED_SOLDIERS = this.GetFieldValue_Int("PRODUCATION_TOWER_T3L_NEED_SOLDIERS");
        GlobalConfig.PRODUCATION_TOWER_T3L_NEED_TIMES = this.GetFieldValue_Int("PRODUCATION_TOWER_T3L_NEED_TIMES");
        GlobalConfig.PRODUCATION_TOWER_T4L_NEED_SOLDIERS = this.GetFieldValue_Int("PRODUCATION_TOWER_T4L_NEED_SOLDIERS");
        GlobalConfig.PRODUCATION_TOWER_T4L_NEED_TIMES = this.GetFieldValue_Int("PRODUCATION_TOWER_T4L_NEED_TIMES");
        GlobalConfig.PRODUCE_SPECIALIST = this.GetFieldValue_Int("PRODUCE_SPECIALIST");
        GlobalConfig.SYNC_GAME_DATA_INTERVAL = this.GetFieldValue_Int("SYNC_GAME_DATA_INTERVAL");
        GlobalConfig.TECHNOLOGY_ATTACK_SPECIALIST_L1 = this.GetFieldValue_Int("TECHNOLOGY_ATTACK_SPECIALIST_L1");
        GlobalConfig.TECHNOLOGY_ATTACK_SPECIALIST_L2 = this.GetFieldValue_Int("TECHNOLOGY_ATTACK_SPECIALIST_L2");
        GlobalConfig.TECHNOLOGY_DEFENSE_SPECIALIST_L1 = this.GetFieldValue_Int("TECHNOLOGY_DEFENSE_SPECIALIST_L1");
        GlobalConfig.TECHNOLOGY_DEFENSE_SPECIALIST_L2 = this.GetFieldValue_Int("TECHNOLOGY_DEFENSE_SPECIALIST_L2");
    }

    /// <summary>
    /// Pushes table[fieldName] from index 1 and copies it when Lua reports it as a string (numbers
    /// also count); otherwise it logs and returns null. Pop(1) restores the stack so the table
    /// stays at index 1 for the next key.
    /// </summary>
    private string GetFieldValue_String(string fieldName)
    {
        Lua.GetField(1, fieldName);

        string result = null;
        if (Lua.IsString(-1))
        {
            result = Lua.ToString(-1);
        }
        else
        {
            Debug.LogError("Field Type Error!");
        }

        Lua.Pop(1);
        return result;
    }

    /// <summary>
    /// Uses the same push, read and pop steps with no type check. Under the Lua API, a value that
    /// isn't a number or a numeric string converts to 0, so a missing key reads the same as a real
    /// 0.
    /// </summary>
    private int GetFieldValue_Int(string fieldName)
    {
        Lua.GetField(1, fieldName);
        int result = Lua.ToInteger(-1);
        Lua.Pop(1);
        return result;
    }
}
