// Stand-in for UnityEngine.LayerMask (Unity engine): layer names mapped to numbers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>Unity's built-in layers keep their numbers; any other name gets the next free user layer (from 8).</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!layers.TryGetValue(layerName, out layer))
            {
                layer = 8 + layers.Count - 5;
                layers.Add(layerName, layer);
            }
            return layer;
        }
    }
}
