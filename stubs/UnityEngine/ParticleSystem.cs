// Stand-in for UnityEngine.ParticleSystem (Shuriken): its play state and looping flag (no particles are drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}
