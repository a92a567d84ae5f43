using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the game's own files under the engine's folders. Lua config files ship in
/// StreamingAssets/LuaRoot; a newer copy downloaded into the data folder's Download folder replaces
/// the one in the data folder's LuaRoot.
/// </summary>
public class FileIOHandler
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
