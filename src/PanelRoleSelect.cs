/*
 * Role selection panel that blocks the usual escape handling while it is enabled and instead
 * closes itself on Escape, showing _showPanel if one is assigned.
 */
using ELLEDEX;
using UnityEngine;
using UnityEngine.InputSystem;

public class PanelRoleSelect : MonoBehaviour
{
    [SerializeField] private GameObject _showPanel;

    private void OnEnable()
    {
        GameManager.Instance.UIManager.LockEscapeKey();
    }

    private void OnDisable()
    {
        GameManager.Instance.UIManager.UnlockEscapeKey();
    }


    private void Update()
    {
        // Keyboard.current is null when no keyboard is connected.
        if (Keyboard.current != null && Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            gameObject.SetActive(false);

            if (_showPanel)
            {
                _showPanel.gameObject.SetActive(true);
            }
        }
    }
}
