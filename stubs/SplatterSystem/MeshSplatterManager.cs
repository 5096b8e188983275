// Stand-in for the SplatterSystem asset's settings and mesh splatter manager: the manager keeps each splat it was asked to draw.
using System.Collections.Generic;
using UnityEngine;

namespace SplatterSystem
{
    public class SplatterSettings : ScriptableObject
    {
    }

    public struct Splat
    {
        public SplatterSettings settings;
        public Vector3 position;
        public Vector3? direction;
        public Color? color;
    }

    public class MeshSplatterManager : MonoBehaviour
    {
        public List<Splat> Splats { get; } = new List<Splat>();

        public void Spawn(SplatterSettings settings, Vector3 position, Vector3? direction = null, Color? color = null) =>
            Splats.Add(new Splat { settings = settings, position = position, direction = direction, color = color });
    }
}
