// Stand-in for UnityEngine.RectTransform: the transform of a UI element. The game only parents
// and moves it, so it holds no layout of its own.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }
}
