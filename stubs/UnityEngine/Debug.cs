// Stand-in for UnityEngine.Debug: log lines go to standard output and to the registered log callback.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here; Unity keeps it with the message so that the editor
        /// console can select that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            string text = message is Exception e ? e.GetType().Name + ": " + e.Message : message == null ? "Null" : message.ToString();
            string stackTrace = message is Exception ex ? ex.StackTrace ?? "" : type == LogType.Log ? "" : Environment.StackTrace;
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.CallLogCallback(text, stackTrace, type);
        }
    }
}
