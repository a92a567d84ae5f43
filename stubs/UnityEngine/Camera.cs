// Stand-in for UnityEngine.Camera: an orthographic camera looking down +Z, mapping world points to the 960x640 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the view height in world units (5 is Unity's default; the host sets the scene's value).</summary>
        public float orthographicSize { get; set; } = 5f;

        private float PixelsPerUnit => Screen.height / (2f * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + d.y * PixelsPerUnit, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) / PixelsPerUnit,
                               eye.y + (position.y - Screen.height / 2f) / PixelsPerUnit,
                               eye.z + position.z);
        }
    }
}
