using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Settings of the installed game, read once from StreamingAssets/DynamicConfigure.json: the game
/// server's HTTP address, the Lua configs' download address, the gate's host and port, the analytics app key and channel, and the
/// environment name. A missing file or key reads as an empty value (port 0) and is logged.
/// </summary>
public class DynamicConfigure
{
    private const string FILE_NAME = "DynamicConfigure.json";

    private static DynamicConfigure _instance;

    private Dictionary<string, object> _settings;

    public static DynamicConfigure Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DynamicConfigure();
            }
            return _instance;
        }
    }

    private DynamicConfigure()
    {
        string path = Path.Combine(Application.streamingAssetsPath, FILE_NAME);
        if (File.Exists(path))
        {
            _settings = Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object>;
        }
        if (_settings == null)
        {
            Debug.LogError("DynamicConfigure: no settings in " + path);
            _settings = new Dictionary<string, object>();
        }
    }

    public string ENVIRONMENT
    {
        get { return GetString("ENVIRONMENT"); }
    }

    public string GetServerHost()
    {
        return GetString("SERVER_HOST");
    }

    // Where the Lua config files are downloaded from (config.lua, config_equipment.lua).
    public string GetConfigHost()
    {
        return GetString("CONFIG_HOST");
    }

    public string GetServerGateHost()
    {
        return GetString("SERVER_GATE_HOST");
    }

    public int GetServerGatePort()
    {
        int port;
        int.TryParse(GetString("SERVER_GATE_PORT"), out port);
        return port;
    }

    public string GetUmengAppKey()
    {
        return GetString("UMENG_APP_KEY");
    }

    public string GetChannelID()
    {
        return GetString("CHANNEL_ID");
    }

    private string GetString(string key)
    {
        object value;
        if (_settings.TryGetValue(key, out value) && value != null)
        {
            return value.ToString();
        }
        Debug.LogError("DynamicConfigure: no " + key + " in " + FILE_NAME);
        return string.Empty;
    }
}
