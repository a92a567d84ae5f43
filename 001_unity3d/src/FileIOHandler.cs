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

// Map loading (battle): a map ships as Resources/Map/<name>.bytes, the protocol's
// FWProtoPackage.Map in protobuf form, the same encoding the game gate uses for maps.
public partial class FileIOHandler
{
    private static readonly SockSerializer MapSerializer = new SockSerializer();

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
        FWProtoPackage.Map mapInfo;
        using (MemoryStream stream = new MemoryStream(mapFile.bytes))
        {
            mapInfo = (FWProtoPackage.Map)MapSerializer.Deserialize(stream, null, typeof(FWProtoPackage.Map));
        }
        if (loadCompleted != null)
        {
            loadCompleted(mapInfo);
        }
    }
}
