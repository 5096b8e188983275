/*
 * Replaces the system cursor with a UI image on non-mobile platforms. Each frame the image moves
 * to the mouse, a left press plays one Animator state, and a release plays another.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class CustomCursorAnimator : MonoBehaviour
{
    public RectTransform cursorUI;
    private Animator animator;
    public string clickAnimName;
    public string releaseAnimName;
    void Awake()
    {
        // Disabling the object in Awake keeps Start and Update from running on mobile, so the
        // system cursor stays visible there.
        if (Application.isMobilePlatform)
        {
            this.gameObject.SetActive(false);
        }
    }
    void Start()
    {
        // 隐藏系统原生光标
        Cursor.visible = false;
        animator = cursorUI.GetComponent<Animator>();
    }

    void Update()
    {
        if (Mouse.current == null) return;

        // 1. 让 UI 跟随鼠标
        cursorUI.position = Mouse.current.position.ReadValue();

        // 2. 监听左键按下
        if (Mouse.current.leftButton.wasPressedThisFrame)
        {
            // 播放点击动画
            animator.Play(clickAnimName);
        }

        // 3. 监听左键松开
        if (Mouse.current.leftButton.wasReleasedThisFrame)
        {
            // 播放松开动画
            animator.Play(releaseAnimName);
        }
    }
}
