/*
 * Shows and hides a build mask, hiding the custom cursor while it is open outside the scene L1_0
 * and saving the game when an open mask closes.
 */
using CityBuilderCore;
using UnityEngine;

public class PanelBuildMask : MonoBehaviour
{
    public void Open()
    {
        gameObject.SetActive(true);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "L1_0")
        {
            ELLEDEX.GameManager.Instance.UIManager.m_customCursorAnimator.gameObject.SetActive(false);
        }
    }

    public void Close()
    {
        // Closing a mask that is already hidden returns here, so repeated calls neither show the
        // cursor again nor save twice.
        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "L1_0")
        {
            ELLEDEX.GameManager.Instance.UIManager.m_customCursorAnimator.gameObject.SetActive(true);
        }

        gameObject.SetActive(false);


        Dependencies.Get<IGameSaver>()?.Save();
    }
}
