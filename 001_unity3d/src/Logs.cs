using UnityEngine;

/// <summary>
/// The game's log: prints through Debug, with the sender's class name in front when one is given.
/// Lines below the filter level are dropped.
/// </summary>
public static class Logs
{
    private static LogLevel _filterLevel = LogLevel.NORMAL;

    /// <summary>
    /// Lets every level through.
    /// </summary>
    public static void InitFilter()
    {
        _filterLevel = LogLevel.NORMAL;
    }

    public static void Log(string msg)
    {
        Log(msg, LogLevel.NORMAL);
    }

    public static void Log(string msg, LogLevel level)
    {
        if (level >= _filterLevel)
        {
            Debug.Log(msg);
        }
    }

    public static void Log(object sender, string msg)
    {
        Log(sender, msg, LogLevel.NORMAL);
    }

    public static void Log(object sender, string msg, LogLevel level)
    {
        Log(Tag(sender) + msg, level);
    }

    public static void LogError(string msg)
    {
        LogError(msg, LogLevel.NORMAL);
    }

    public static void LogError(string msg, LogLevel level)
    {
        if (level >= _filterLevel)
        {
            Debug.LogError(msg);
        }
    }

    public static void AddLog(string msg)
    {
        Log(msg, LogLevel.NORMAL);
    }

    public static void AddLog(object sender, string msg)
    {
        Log(sender, msg, LogLevel.NORMAL);
    }

    private static string Tag(object sender)
    {
        return sender == null ? string.Empty : "[" + sender.GetType().Name + "] ";
    }
}
