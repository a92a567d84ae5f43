using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the game's own files under the engine's folders. Lua config files ship in
/// StreamingAssets/LuaRoot; a newer copy downloaded into the data folder's Download folder replaces
/// the one in the data folder's LuaRoot.
/// </summary>
public partial class FileIOHandler
{
    private static FileIOHandler _instance;

    public static FileIOHandler GetInstance()
    {
        if (_instance == null)
        {
            _instance = new FileIOHandler();
        }
        return _instance;
    }

    private string DownloadFolder
    {
        get { return Path.Combine(Application.persistentDataPath, "Download"); }
    }

    private string ConfigFolder
    {
        get { return Path.Combine(Application.persistentDataPath, "LuaRoot"); }
    }

    /// <summary>
    /// Keeps a downloaded config file in the Download folder until UpdateConfigFile moves it.
    /// </summary>
    public void SaveDownloadedFile(string fileName, byte[] bytes)
    {
        Directory.CreateDirectory(DownloadFolder);
        File.WriteAllBytes(Path.Combine(DownloadFolder, fileName), bytes);
    }

    /// <summary>
    /// Moves the downloaded copy of the config file over the stored one. Without a downloaded copy
    /// the stored file stays as it is.
    /// </summary>
    public void UpdateConfigFile(string fileName)
    {
        string downloaded = Path.Combine(DownloadFolder, fileName);
        if (!File.Exists(downloaded))
        {
            Logs.Log("UpdateConfigFile: no downloaded " + fileName, LogLevel.NORMAL);
            return;
        }
        Directory.CreateDirectory(ConfigFolder);
        File.Copy(downloaded, Path.Combine(ConfigFolder, fileName), true);
        File.Delete(downloaded);
    }
}

// Map loading (battle). A map ships as Resources/Map/<name>.json ("PVE_Level_001", "PVP_0001"): one JSON
// object read into the protocol's FWProtoPackage.Map by member name, enums by name. Keys: "id", "width", "height",
// "type" (PVE|PVP|NVE, required), "factionCount", "mode", "towerDatas": [{ "id", "type" (ProducationTower|AttackTower|
// TechnologyTower), "level" (TowerLevel_1..), "state" (Normal, required), "faction" (Colourless|Red|Blue|Green|Yellow),
// "soldierCount", "initSoldierCount", "position": {"x","y","z"} (the map's own units, 0..width / 0..height), "mode",
// "bHome" }], "colliders": [] (obstacles, optional). Example: Resources/Map/PVE_Level_001.json.
public partial class FileIOHandler
{
    private static readonly System.Text.Json.JsonSerializerOptions MapJson = new System.Text.Json.JsonSerializerOptions
    {
        PreferredObjectCreationHandling = System.Text.Json.Serialization.JsonObjectCreationHandling.Populate,
        Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() }
    };

    /// <summary>
    /// Reads the map named mapName ("PVE_Level_001", "PVP_0001") and hands it to loadCompleted;
    /// a missing file is logged and nothing is handed over.
    /// </summary>
    public void LoadMapInfo(string mapName, System.Action<FWProtoPackage.Map> loadCompleted)
    {
        TextAsset mapFile = Resources.Load("Map/" + mapName) as TextAsset;
        if (mapFile == null)
        {
            Logs.LogError("LoadMapInfo: no map file " + mapName);
            return;
        }
        FWProtoPackage.Map mapInfo = System.Text.Json.JsonSerializer.Deserialize<FWProtoPackage.Map>(mapFile.text, MapJson);
        if (loadCompleted != null)
        {
            loadCompleted(mapInfo);
        }
    }
}
