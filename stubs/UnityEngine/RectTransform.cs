// Stand-in for UnityEngine.RectTransform: the transform of a UI element. The game only parents
// and moves it; of its layout it holds only the size, which a Slider's pointer input reads.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        internal override void CopyLayout(Transform source) => sizeDelta = ((RectTransform)source).sizeDelta;
    }
}
