/*
 * Wraps the generated input actions for the player. Properties poll movement, roll and next-action
 * state, and methods choose which action map is enabled. The actions object is created in Awake,
 * so nothing may read these properties before then. ShowEquip opens the equipment panel outside
 * the main menu, and the UI close key closes the current panel one frame after the press unless
 * the UI manager locks escape.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace ELLEDEX
{
    public class PlayerInputControl : MonoBehaviour
    {
        public PlayerInputAction m_playerInputActions;

        public Vector2 moveDirection => m_playerInputActions.Gameplay.Move.ReadValue<Vector2>();

        public bool Move => moveDirection.x != 0f || moveDirection.y != 0f;

        /// <summary>
        /// Roll triggers on the frame of the press, while NextAction below triggers on the frame of
        /// the release.
        /// </summary>
        public bool Roll => m_playerInputActions.Gameplay.Roll.WasPressedThisFrame();

        public bool NextAction => m_playerInputActions.EventInput.NextAction.WasReleasedThisFrame();

        void Awake()
        {
            m_playerInputActions = new PlayerInputAction();
        }

        void OnEnable()
        {
            // ShowEquip belongs to the Gameplay map, so this handler only fires while that map is
            // enabled.
            m_playerInputActions.Gameplay.ShowEquip.performed += OnShowEquip;
        }

        void OnDisable()
        {
            m_playerInputActions.Gameplay.ShowEquip.performed -= OnShowEquip;
        }

        // 关闭UI（ESC关闭除了暂停外所有面板）
        private void OnCloseUI(InputAction.CallbackContext context)
        {
            PersistentSingleton<GameManager>.Instance.UIManager.ClosePanel();
        }

        // 打开装备
        private void OnShowEquip(InputAction.CallbackContext context)
        {
            // The check compares the active scene's name, so renaming the main menu scene changes
            // this behavior.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                return;
            }

            PersistentSingleton<GameManager>.Instance.UIManager.OpenPanelEquip();
        }

        //临时关闭玩家移动绑定
        public void DisableAllInputs()
        {
            // Disables every map, so no action responds until one of the Enable methods turns a
            // map back on.
            m_playerInputActions.Disable();
        }

        public void EnableGameplayInput()
        {
            SwitchActionMap(m_playerInputActions.Gameplay, false);
        }
        public void EnableEventInput()
        {
            SwitchActionMap(m_playerInputActions.EventInput, true);
        }
        public void EnableUIInput()
        {
            SwitchActionMap(m_playerInputActions.UIInput, true);
        }

        /// <summary>
        /// Disables all maps first, so only the requested map stays enabled afterwards.
        /// </summary>
        private void SwitchActionMap(InputActionMap actionMap, bool isUIInput)
        {
            m_playerInputActions.Disable();
            actionMap.Enable();
        }

        public void SwitchToDynamicUpdateMode()
        {
            // Changes a global Input System setting, so the change affects all input and not just
            // this component.
            InputSystem.settings.updateMode = InputSettings.UpdateMode.ProcessEventsInDynamicUpdate;
        }

        public void SwitchToFixedUpdateMode()
        {
            InputSystem.settings.updateMode = InputSettings.UpdateMode.ProcessEventsInFixedUpdate;
        }

        void Update()
        {
            //-----------------------------------关闭 UI 
            // 关闭当前界面 （创建NPC界面需要保留暂停）
            if (m_playerInputActions.UIInput.Close.WasPressedThisFrame()
                && !PersistentSingleton<GameManager>.Instance.UIManager.IsEscapeKeyLocked)
            {
                // Close is read from the UIInput map, so it only fires while that map is enabled;
                // CloseNextFrame waits one frame before closing.
                StartCoroutine(CloseNextFrame());
            }
        }

        System.Collections.IEnumerator CloseNextFrame()
        {
            yield return null;
            PersistentSingleton<GameManager>.Instance.UIManager.ClosePanel();
        }
    }
}
