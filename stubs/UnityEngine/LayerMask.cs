// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the project's layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layers (its tag manager is not in the source) take the
        // user slots from 8 up in the order they are first asked for.
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };
        private static int nextUserLayer = 8;

        private int mask;

        public int value { get => mask; set => mask = value; }

        public static int NameToLayer(string layerName)
        {
            lock (layers)
            {
                if (layers.TryGetValue(layerName, out int layer)) return layer;
                if (string.IsNullOrEmpty(layerName) || nextUserLayer > 31) return -1;
                layers[layerName] = nextUserLayer;
                return nextUserLayer++;
            }
        }

        public static implicit operator int(LayerMask mask) => mask.mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };
    }
}
