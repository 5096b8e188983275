/*
 * Extends the CityBuilderCore game manager with one named save. When _needSave is set, Start loads
 * that save and Save writes it; otherwise saving does nothing. After a load in the Home scene it
 * grants starting gold if no save was found, then raises the Home load event.
 */
using CityBuilderCore;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELLEDEX
{
    public class TDGameManager : DefaultGameManager
    {
        public string m_saveName = "Main";
        [SerializeField] private bool _needSave;

        protected override void Start()
        {
            base.Start();
            if (_needSave)
            {
                // Subscribed before LoadNamed starts, so the completion callback is not missed.
                OnLoadComplete += LoadComplete;
                LoadNamed(m_saveName);
            }
        }

        private void OnDestroy()
        {
            if (_needSave)
            {
                OnLoadComplete -= LoadComplete;
            }
        }

        private void LoadComplete(bool success)
        {
            // Only the Home scene reacts. A failed load there means no save exists, so the
            // selected character's starting gold is granted before the event fires with the
            // result.
            if (SceneManager.GetActiveScene().name == "Home")
            {
                if (!success)
                {
                    Debug.Log("没有找到存档Home");
                    var role = PersistentSingleton<GameManager>.Instance.GetSelectedCharacter();
                    PersistentSingleton<GameManager>.Instance.MoneyManager
                        .AddMoney(MoneyType.Gold, role.m_goldMoney);
                }

                GameEvent.OnHomeLoadComplete.Invoke(success);
            }
        }

        public override void Save()
        {
            if (!_needSave)
            {
                return;
            }

            SaveNamed(m_saveName);
        }
    }
}
