// Stand-in for UnityEngine.Texture2D: an image with pixels kept in memory (a blank placeholder when made without size).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        /// <summary>Uploads the pixels to the graphics card in Unity; there is none here.</summary>
        public void Apply() { }
    }
}
