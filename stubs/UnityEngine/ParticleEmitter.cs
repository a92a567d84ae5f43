// Stand-in for UnityEngine.ParticleEmitter (legacy particles): whether it emits, and how long a particle lives at most.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;

        /// <summary>Seconds; 3 is Unity's default.</summary>
        public float maxEnergy { get; set; } = 3f;
    }
}
