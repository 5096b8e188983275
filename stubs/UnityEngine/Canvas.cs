// Stand-in for UnityEngine.Canvas and CanvasGroup: a UI root, and a group whose alpha hides its
// elements, whose interactable gates its selectables and whose blocksRaycasts gates the pointer.
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }

        // True when an enabled group on the object or a parent has the property off.
        internal static bool AnyOff(GameObject go, Func<CanvasGroup, bool> property)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
                    if (g.enabled && !property(g)) return true;
            return false;
        }
    }
}
