using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// In-game HUD: the player's hp bar, the magazine, the scene weapon slots and the parts that
    /// only the home scene shows.
    /// </summary>
    public class PanelGamePlay : MonoBehaviour
    {
        public StatsBar m_hpBar;
        public PanelMagazine m_panelMagazine;

        /// <summary>
        /// 只在主城显示（建造、兵种）
        /// </summary>
        [SerializeField] private GameObject[] m_homeObjects;

        [SerializeField] private UIGridSceneWeapon[] m_sceneWeapons;

        [SerializeField] private UIGridShip[] m_ships;

        private void OnEnable()
        {
            GameEvent.OnPlayerAttributeChanged += OnPlayerAttributeChanged;
            GameEvent.OnSceneWeaponAdd += OnSceneWeaponChanged;
            GameEvent.OnSceneWeaponRemove += OnSceneWeaponChanged;
            GameEvent.OnShipAdd += OnShipChanged;
            GameEvent.OnShipRemove += OnShipChanged;
        }

        private void OnDisable()
        {
            GameEvent.OnPlayerAttributeChanged -= OnPlayerAttributeChanged;
            GameEvent.OnSceneWeaponAdd -= OnSceneWeaponChanged;
            GameEvent.OnSceneWeaponRemove -= OnSceneWeaponChanged;
            GameEvent.OnShipAdd -= OnShipChanged;
            GameEvent.OnShipRemove -= OnShipChanged;
        }

        /// <summary>
        /// Hp changes come as HpMax with the current and max hp; mana changes are not shown here.
        /// </summary>
        private void OnPlayerAttributeChanged(CharacterAttributeName attributeName, long currentValue, long maxValue)
        {
            if (attributeName == CharacterAttributeName.HpMax)
            {
                m_hpBar.UpdateStats(currentValue, maxValue);
            }
        }

        /// <summary>
        /// Slot i shows the player's weapon i; slots past the last weapon are emptied.
        /// </summary>
        private void OnSceneWeaponChanged(SceneWeaponHolder holder)
        {
            var holders = PlayerController.Instance.Player.GetSceneWeaponHolders();
            for (int i = 0; i < m_sceneWeapons.Length; i++)
            {
                m_sceneWeapons[i].SetData(i < holders.Count ? holders[i] : null);
            }
        }

        /// <summary>
        /// Slot i shows the bag's ship stack i with its count; slots past the last stack are hidden.
        /// </summary>
        private void OnShipChanged(ItemShip ship)
        {
            var ships = GameManager.Instance.InventoryManager.Ship;
            for (int i = 0; i < m_ships.Length; i++)
            {
                m_ships[i].gameObject.SetActive(i < ships.Count);
                if (i < ships.Count) m_ships[i].SetData(ships[i]);
            }
        }

        public void HideAll()
        {
            foreach (var go in m_homeObjects)
            {
                go.SetActive(false);
            }
        }

        public void ShowHome()
        {
            foreach (var go in m_homeObjects)
            {
                go.SetActive(true);
            }
        }

        /// <summary>
        /// 清空局内显示
        /// </summary>
        public void Clear()
        {
            foreach (var grid in m_sceneWeapons)
            {
                grid.SetData(null);
            }
        }
    }
}
