/*
 * Placed in each scene to run that scene's setup when it starts, chosen by its SceneType. Money is
 * always cleared first. A GameStart scene goes straight on to the main menu. Home and MainMenu
 * save the player's data and then reset the run when a player exists; MainMenu also destroys the
 * player. A GamePlay scene shows the gameplay panel, hides the other UI and moves the player to
 * the spawn point.
 */
using CityBuilderCore;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Debug = UnityEngine.Debug;

namespace ELLEDEX
{
    public class GameSceneData : SingletonMonoBehaviour<GameSceneData>
    {
        public enum SceneType
        {
            GameStart,
            MainMenu,
            GamePlay,
            Home
        }

        /// <summary>
        /// Chosen in the Inspector; decides which branch Start takes.
        /// </summary>
        [SerializeField] private SceneType m_sceneDataType;
        /// <summary>
        /// Optional; when unset, the player keeps its position in GamePlay scenes.
        /// </summary>
        [SerializeField] private Transform m_playerSpawnPoint;

        private bool _isFirstInHome = true;

        void Start()
        {
            PersistentSingleton<GameManager>.Instance.ClearMoney();
            switch (m_sceneDataType)
            {
                case SceneType.GameStart:
                {
                    PersistentSingleton<GameManager>.Instance.LoadScene(
                        PersistentSingleton<GameManager>.Instance.m_mainMenu);
                    break;
                }

                case SceneType.Home:
                {
                    // A dead player is revived, and the save is written before the clearing below,
                    // so the run's inventory, money and tech data reach disk before they are
                    // reset.
                    PersistentSingleton<GameManager>.Instance.UIManager.ShowHome();
                    if (PlayerController.Instance != null)
                    {
                        if (PlayerController.Instance.Player.IsDead())
                        {
                            PlayerController.Instance.Player.Relife();
                        }

                        Debug.Log("清空 Home 场景重置");
                        PersistentSingleton<GameManager>.Instance.Save();

                        PlayerController.Instance.Player.ClearWeapon();
                        PersistentSingleton<GameManager>.Instance.Clear();
                        // Last, so the hp refill sees the maxima without the run's weapons and skills.
                        PlayerController.Instance.Player.ClearLevel();
                        GameEvent.OnRestart();
                    }
                    PersistentSingleton<GameManager>.Instance.UIManager.ShowPanelGamePlay(true);
                    // The run starts with the ships picked for the lord, after the reset above.
                    PersistentSingleton<GameManager>.Instance.InventoryManager.AddInitSelectShip();
                    break;
                }

                case SceneType.MainMenu:
                {
                    // Without a player only the gameplay panel is hidden. With one, data is saved
                    // before the reset and the player object is destroyed.
                    if (PlayerController.Instance != null)
                    {
                        // 保存数据
                        PersistentSingleton<GameManager>.Instance.Save();
                        //清空数据
                        PlayerController.Instance.Player.ClearLevel();
                        PlayerController.Instance.Player.ClearWeapon();
                        PlayerController.Instance.DestroySelf();
                        PersistentSingleton<GameManager>.Instance.Clear();
                        GameEvent.OnRestart();
                    }

                    PersistentSingleton<GameManager>.Instance.UIManager.ShowPanelGamePlay(false);
                    break;
                }

                case SceneType.GamePlay:
                {
                    AddStackCamera();
                    PersistentSingleton<GameManager>.Instance.UIManager.ShowPanelGamePlay(true);
                    PersistentSingleton<GameManager>.Instance.UIManager.HideAll();
                    // Needs both a player and a spawn point; otherwise the position is left as it
                    // was.
                    if (PlayerController.Instance != null && m_playerSpawnPoint != null)
                    {
                        PlayerController.Instance.Player.transform.position = m_playerSpawnPoint.position;
                    }

                    break;
                }
            }
        }

        void AddStackCamera()
        {
        }
    }
}
