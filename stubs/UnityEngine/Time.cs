// Stand-in for UnityEngine.Time: frame time kept by EngineLoop (real clock, or stepped by tests).
namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return EngineLoop.Realtime; } }
    }
}
