// Stand-in for Unity's SpriteRenderer, Material, Shader, ParticleSystem, Gizmos and SortingGroup: nothing is drawn; each
// holds what it was given. Data: a SpriteRenderer has m_sprite.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        [SerializeField] Sprite m_sprite;
        public Sprite sprite { get => m_sprite; set => m_sprite = value; }
    }

    /// <summary>A placeholder named after the name it was found by.</summary>
    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) => this.shader = shader;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
    }

    public sealed class ParticleSystem : Component { }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Present because callers name this namespace; it sorts nothing.</summary>
    public sealed class SortingGroup : Behaviour { }
}
