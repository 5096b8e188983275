/*
 * Fills a level-up card in two steps that share _conf. Refresh draws a random config for a
 * SkillType from GameManager, keeps it, and shows its icon, name and description. OnSelect later
 * grants whatever _conf holds, dispatching on its runtime type to the inventory, GameManager, the
 * player or an event, and then closes the panel. A click only grants something after Refresh has
 * stored a config.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    /// <summary>
    /// One offer card of the level-up panel. Refresh draws an offer of the given type and shows
    /// it; a click grants it and closes the panel.
    /// </summary>
    public class UIGridSkillSelect : MonoBehaviour
    {
        /// <summary>
        /// Also the key of TechManager's levels and of the saved skill data.
        /// </summary>
        public enum SkillType
        {
            Building,
            ActiveSkill,
            ShipUpgrade,
            SceneWeapon,
            AttributeWeapon,
            GameEffect,
            PassiveSkill,
        }

        [SerializeField] Button _button;
        [SerializeField] Image _icon;
        [SerializeField] TextMeshProUGUI _textName;
        [SerializeField] TextMeshProUGUI _textDesc;

        /// <summary>
        /// Set only by Refresh and read by OnSelect, so the card grants the config drawn by its
        /// most recent Refresh.
        /// </summary>
        private ScriptableObject _conf;

        private void Awake()
        {
            _button.onClick.AddListener(OnSelect);
        }

        /// <summary>
        /// A type with nothing left to offer hides the card.
        /// </summary>
        public void Refresh(SkillType type)
        {
            _conf = GetRandomConf(type);
            // A null draw hides the card; a type pattern never matches null, so the switch below
            // then shows nothing.
            gameObject.SetActive(_conf != null);
            // Cases are tried in order, so the first listed type the config is an instance of
            // decides which icon, name and description are shown; a config matching none keeps the
            // card active with its previous contents.
            switch (_conf)
            {
                case ConfAssetItem item:
                    Show(item.m_icon, item.Name, item.Desc);
                    break;
                case ConfAssetSkill skill:
                    Show(skill.m_icon, skill.Name, skill.Desc);
                    break;
                case ConfAssetGameEffect effect:
                    Show(effect.m_icon, effect.Name, effect.Desc);
                    break;
            }
        }

        private ScriptableObject GetRandomConf(SkillType type)
        {
            switch (type)
            {
                case SkillType.Building:
                    return GameManager.Instance.GetRandomBuildingByLevel();
                case SkillType.ActiveSkill:
                    return GameManager.Instance.GetRandomActiveSkill();
                case SkillType.ShipUpgrade:
                    return GameManager.Instance.GetRandomAssetItemShipByLevel();
                case SkillType.SceneWeapon:
                    return GameManager.Instance.GetRandomSceneWeaponByLevel();
                case SkillType.AttributeWeapon:
                    return GameManager.Instance.GetRandomAttributeWeaponByLevel();
                case SkillType.GameEffect:
                    return GameManager.Instance.GetRandomAssetGameEffect();
                case SkillType.PassiveSkill:
                    return GameManager.Instance.GetRandomPassiveSkill();
            }
            // A SkillType value outside the seven named ones falls through to here and hides the
            // card.
            return null;
        }

        private void Show(Sprite icon, string title, string desc)
        {
            _icon.sprite = icon;
            _textName.text = title;
            _textDesc.text = desc;
        }

        private void OnSelect()
        {
            // Read before the switch, though only the weapon and game-effect cases use it.
            var player = PlayerController.Instance.Player;
            switch (_conf)
            {
                case ConfAssetBuildingData building:
                    // The building item unlocks the building and leaves the bag at once.
                    GameManager.Instance.InventoryManager.AddItem(building);
                    break;
                case ConfAssetActiveSkill activeSkill:
                    GameEvent.OnSelectActiveSkill.Invoke(activeSkill);
                    break;
                case ConfAssetItemShip ship:
                    // In-run ship level, cleared with the run.
                    GameManager.Instance.UpgradeShip(ship.m_id);
                    break;
                case ConfAssetSceneWeapon sceneWeapon:
                    player.AddSceneWeapon(sceneWeapon);
                    break;
                case ConfAssetAttributeWeapon attributeWeapon:
                    player.AddAttributeWeapon(attributeWeapon);
                    break;
                case ConfAssetGameEffect effect:
                    player.AddGameEffect(effect);
                    GameEvent.OnSelectGameEffect.Invoke(effect);
                    break;
                case ConfAssetPassiveSkill passiveSkill:
                    // The as-cast yields null for a passive skill that is not a
                    // ConfAssetAddAttribute, and that null is what Add receives.
                    GameManager.Instance.m_passiveSkillManager.Add(passiveSkill as ConfAssetAddAttribute);
                    GameEvent.OnSelectPassiveSkill.Invoke();
                    break;
            }
            // Runs after every selection, including one whose config matched no case.
            GameManager.Instance.UIManager.CloseSkillSelectPanel();
        }
    }
}
