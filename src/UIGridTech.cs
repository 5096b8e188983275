/*
 * Shows one tech-panel upgrade and drives its purchase, handling three config types through
 * matching type switches in Refresh, OnUpgrade and ShowTip; a config of any other type matches no
 * case there. Enabling subscribes to GameEvent.OnTechUpgrade and redraws, and disabling
 * unsubscribes. OnUpgrade checks max level, then Tech money, reports either failure through the
 * panel's events, and only then asks TechManager to upgrade. Each OnTechUpgrade event redraws the
 * icon and level and, while the pointer is over the grid, the tip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
    /// <summary>
    /// One upgrade of the tech panel: a building, a ship or an active skill, with its icon and tech
    /// level. Hovering shows its tip; a click asks TechManager for the next level when there is one
    /// and the Tech money covers it.
    /// </summary>
    public class UIGridTech : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private ScriptableObject _config;
        [SerializeField] private Button _button;
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _textLevel;
        /// <summary>
        /// Tracks the pointer between OnPointerEnter and OnPointerExit, so an upgrade event can
        /// reopen the tip with the new level.
        /// </summary>
        private bool _hovered;

        private TechManager TechManager => PersistentSingleton<GameManager>.Instance.TechManager;
        /// <summary>
        /// Read on every use, so it is whichever PanelTech ran Awake last, or null while the scene
        /// has none.
        /// </summary>
        private PanelTech Panel => SingletonMonoBehaviour<PanelTech>.Instance;

        private void Awake()
        {
            _button.onClick.AddListener(OnUpgrade);
        }

        private void OnEnable()
        {
            GameEvent.OnTechUpgrade += OnTechUpgrade;
            // Redraws on enable because upgrades raised while the grid was disabled were not
            // heard.
            Refresh();
        }

        private void OnDisable()
        {
            GameEvent.OnTechUpgrade -= OnTechUpgrade;
        }

        /// <summary>
        /// The arguments are ignored: any upgrade, of any type or id, redraws every enabled grid.
        /// </summary>
        private void OnTechUpgrade(UIGridSkillSelect.SkillType type, int id, int level)
        {
            Refresh();
            if (_hovered)
            {
                ShowTip();
            }
        }

        private void Refresh()
        {
            switch (_config)
            {
                case ConfAssetBuildingData building:
                    Show(building.m_icon, TechManager.GetLevel(building));
                    break;
                case ConfAssetItemShip ship:
                    Show(ship.m_icon, TechManager.GetLevel(ship));
                    break;
                case ConfAssetSpawnAtSelf activeSkill:
                    Show(activeSkill.m_icon, TechManager.GetLevel(activeSkill));
                    break;
            }
        }

        private void Show(Sprite icon, int level)
        {
            _icon.sprite = icon;
            _textLevel.text = level.ToString();
        }

        /// <summary>
        /// The money is only checked here; TechManager charges it when the panel's animation ends.
        /// </summary>
        private void OnUpgrade()
        {
            // These defaults are what OnUpgrade keeps for a config of another type.
            bool isMaxLevel = false;
            long money = 0;
            switch (_config)
            {
                case ConfAssetBuildingData building:
                    isMaxLevel = building.IsMaxLevel();
                    money = building.GetNextLevelMoney();
                    break;
                case ConfAssetItemShip ship:
                    isMaxLevel = ship.IsMaxLevel();
                    money = ship.GetNextLevelMoney();
                    break;
                case ConfAssetSpawnAtSelf activeSkill:
                    // For an active skill, max level means there is no next-level data.
                    isMaxLevel = activeSkill.GetNextLevelData() == null;
                    money = activeSkill.GetNextLevelMoney();
                    break;
            }

            // Checked before the money, so a maxed upgrade reports OnMaxLevel rather than
            // OnNeedTech.
            if (isMaxLevel)
            {
                Panel.OnMaxLevel?.Invoke();
                return;
            }

            if (!PersistentSingleton<GameManager>.Instance.MoneyManager.IsEnoughMoney(MoneyType.Tech, money))
            {
                Panel.OnNeedTech?.Invoke();
                return;
            }

            // The money read above is passed on, so the amount TechManager is asked to charge is
            // the one just checked.
            switch (_config)
            {
                case ConfAssetBuildingData building:
                    TechManager.UpgradeBuilding(building, money);
                    break;
                case ConfAssetItemShip ship:
                    TechManager.UpgradeShipUpgrade(ship, money);
                    break;
                case ConfAssetSpawnAtSelf activeSkill:
                    TechManager.Upgrade(activeSkill, money);
                    break;
            }
        }

        private void ShowTip()
        {
            switch (_config)
            {
                case ConfAssetBuildingData building:
                    Panel.ShowTip(building);
                    break;
                case ConfAssetItemShip ship:
                    Panel.ShowTip(ship);
                    break;
                case ConfAssetSpawnAtSelf activeSkill:
                    Panel.ShowTip(activeSkill);
                    break;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _hovered = true;
            ShowTip();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // The flag is cleared here, so a later upgrade event leaves the tip closed.
            _hovered = false;
            Panel.HideTip();
        }
    }
}
