// Stand-in for UnityEngine.Renderer: whether the object is drawn and with which material (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool ownMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        /// <summary>As in Unity, reading it gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }
}
