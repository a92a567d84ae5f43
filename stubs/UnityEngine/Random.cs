// Stand-in for UnityEngine.Random: a shared pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>An int in [min, max); min when both are equal, and (max, min] when they come swapped.</summary>
        public static int Range(int min, int max) =>
            max > min ? System.Random.Shared.Next(min, max) : max == min ? min : System.Random.Shared.Next(max + 1, min + 1);

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => System.Random.Shared.Next(0, (1 << 24) + 1) / (float)(1 << 24);
    }
}
