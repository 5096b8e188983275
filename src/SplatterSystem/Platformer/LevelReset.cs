/*
 * Reloads the active scene, by its name, under any of three conditions: the restart key is
 * pressed, the target falls below minTargetY, or the target goes past the left edge of the main
 * camera's view. With no target set, only the key can trigger a reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SplatterSystem.Platformer
{

public class LevelReset : MonoBehaviour
{
    public Transform target;
    public float minTargetY = -10f;
    public KeyCode restartKey = KeyCode.Escape;

    void Update()
    {
        bool keyPressed = Input.GetKeyDown(restartKey);
        bool targetLost = target != null && target.position.y < minTargetY;
        bool targetInView = true;
        if (target != null)
        {
            Vector3 targetOnscreenPos = Camera.main.WorldToViewportPoint(target.position);
            // Only the left edge is tested. The viewport x must drop below -0.1, which is a tenth
            // of the screen width past the edge.
            targetInView = targetOnscreenPos.x > 0 - 0.1f;
        }
        if (keyPressed || targetLost || !targetInView)
        {
            Scene activeScene = SceneManager.GetActiveScene();
            SceneManager.LoadScene(activeScene.name);
        }
    }
}
}
