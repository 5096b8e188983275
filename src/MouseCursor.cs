/*
 * Swaps the hardware cursor texture. The normal texture shows at rest, and while the left button
 * is held a coroutine cycles through clickFrames. Release stops the coroutine and restores the
 * normal texture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
public class MouseCursor : MonoBehaviour
{
    public Vector2 hotSpot = Vector2.zero;
    /// <summary>
    /// Seconds per frame, so 0.05 gives 20 frames a second.
    /// </summary>
    public float frameRate = 0.05f;
    public Texture2D normalCursor;
    public Texture2D[] clickFrames;
    private Coroutine animationCoroutine;

    void Start()
    {
        Cursor.SetCursor(normalCursor, hotSpot, CursorMode.Auto);
    }

    void Update()
    {

        if (Mouse.current == null) return;

        // 监听鼠标左键按下
        if (Mouse.current.leftButton.wasPressedThisFrame && animationCoroutine == null)
        {
            animationCoroutine = StartCoroutine(LoopClickAnimation());
        }

        // 监听鼠标左键松开
        if (Mouse.current.leftButton.wasReleasedThisFrame && animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
            Cursor.SetCursor(normalCursor, hotSpot, CursorMode.Auto);
        }
    }
    private IEnumerator LoopClickAnimation()
    {
        int frame = 0;
        while (true)
        {
            Cursor.SetCursor(clickFrames[frame], hotSpot, CursorMode.Auto);
            // Wraps the index, so with 4 frames it goes 0, 1, 2, 3, 0. clickFrames needs at least
            // one texture.
            frame = (frame + 1) % clickFrames.Length;
            yield return new WaitForSeconds(frameRate);
        }
    }
}
