/*
 * Extension helpers for GameObject, LayerMask and CanvasGroup: fetch or add a component, test
 * whether an object's layer is in a mask, and fade a canvas group's alpha as a coroutine.
 */
using System.Collections;
using UnityEngine;

namespace ELLEDEX
{
    public static class UnityExtension
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }

            return component;
        }

        public static bool Contains(this LayerMask layers, GameObject gameObject)
        {
            // Tests the mask bit for the object's layer: an object on layer 3 checks bit 3
            // (1 << 3, value 8).
            return (layers.value & (1 << gameObject.layer)) != 0;
        }

        /// <summary>
        /// Lerps from the starting alpha toward the target by elapsed time over duration each
        /// frame, then sets the exact target. Fading from 0 to 1 over 0.5s gives about 0.5 at
        /// 0.25s. A duration of 0 or less skips the loop and sets the alpha at once. Must be run
        /// with StartCoroutine.
        /// </summary>
        public static IEnumerator FadeToAlpha(this CanvasGroup canvasGroup, float alpha, float duration)
        {
            float time = 0;
            float originalAlpha = canvasGroup.alpha;

            while (time < duration)
            {
                time += Time.deltaTime;
                canvasGroup.alpha = Mathf.Lerp(originalAlpha, alpha, time / duration);
                yield return new WaitForEndOfFrame();
            }

            canvasGroup.alpha = alpha;
        }
    }
}
