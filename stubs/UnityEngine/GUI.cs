// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
    }
}
