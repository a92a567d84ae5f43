// Stand-in for UnityEngine.Screen: a fixed 960x640 screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 960;
        public static int height => 640;
    }
}
