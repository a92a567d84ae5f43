// Stand-in for UnityEngine.Material: a render material asset, of which only the render queue matters here.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
        }

        /// <summary>2000 is the "Geometry" queue that Unity's default shaders use.</summary>
        public int renderQueue { get; set; } = 2000;
    }
}
