/*
 * Debug panel that turns typed IDs or amounts into direct changes to the player, money, skills and
 * inventory. Awake binds each button and the god-mode toggle to one handler. Every handler parses
 * its own input field, looks up a config through the GameManager singleton when given an ID, and
 * passes the result to the player or a manager. Open and OnClose only toggle the GameObject; the
 * resulting OnEnable and OnDisable stop time and switch to UI input, then restore both, so the
 * game stays frozen while the panel is visible.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Steamworks;

namespace ELLEDEX
{
    public class PanelGM : MonoBehaviour
    {
        [SerializeField] private Button _buttonClose;

        [SerializeField] private TMPro.TMP_InputField _inputFieldGold;
        [SerializeField] private Button _buttonAddGold;

        [SerializeField] private TMPro.TMP_InputField _inputFieldPassive;
        [SerializeField] private Button _buttonAddPassive;

        [SerializeField] private TMPro.TMP_InputField _inputFieldActive;
        [SerializeField] private Button _buttonAddActive;

        [SerializeField] private TMPro.TMP_InputField _inputFieldShip;
        [SerializeField] private Button _buttonAddShip;

        [SerializeField] private TMPro.TMP_InputField _inputFieldEquipment;
        [SerializeField] private Button _buttonAddEquipment;

        [SerializeField] private TMPro.TMP_InputField _inputFieldWeaponScene;
        [SerializeField] private Button _buttonAddWeaponScene;

        [SerializeField] private TMPro.TMP_InputField _inputFieldWeaponAttribute;
        [SerializeField] private Button _buttonAddWeaponAttribute;

        [SerializeField] private TMPro.TMP_InputField _inputFieldAddAttackPower;
        [SerializeField] private Button _buttonAddAttackPower;

        [SerializeField] private Toggle _toggleGodMod;

        [SerializeField] private Button _buttonResetSteam;
    

        /// <summary>
        /// Listeners are added here once, when the component first wakes, so reopening the panel
        /// does not stack duplicate handlers.
        /// </summary>
        private void Awake()
        {
            _buttonResetSteam.onClick.AddListener(ResetSteamAch);
            _buttonClose.onClick.AddListener(OnClose);
            _buttonAddGold.onClick.AddListener(OnAddGold);
            _buttonAddPassive.onClick.AddListener(OnAddPassive);
            _buttonAddActive.onClick.AddListener(OnAddActive);
            _buttonAddShip.onClick.AddListener(OnAddShip);
            _buttonAddEquipment.onClick.AddListener(OnAddEquipment);
            _buttonAddWeaponScene.onClick.AddListener(OnAddWeaponScene);
            _buttonAddWeaponAttribute.onClick.AddListener(OnAddWeaponAttribute);
            _buttonAddAttackPower.onClick.AddListener(OnAddAttackPower);
            _toggleGodMod.onValueChanged.AddListener(OnGodModChange);
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Deactivating triggers OnDisable, which resumes time and game input.
        /// </summary>
        private void OnClose()
        {
            gameObject.SetActive(false);
        }

        //重置steam成就
        private void ResetSteamAch()
        {
            // Passing true clears achievements as well as stats, and StoreStats then sends the
            // reset to Steam.
            SteamUserStats.ResetAllStats(true);
            SteamUserStats.StoreStats();
        }

        private void OnGodModChange(bool isOn)
        {
            // Copies the toggle state onto the player each time it changes.
            PersistentSingleton<PlayerController>.Instance.Player.IsGodMod = isOn;
        }

        private void OnAddAttackPower()
        {
            // Convert.ToInt32 throws on empty, non-numeric or out-of-range text, so the handler
            // stops before changing anything; the same holds for every parse below.
            int addNum = System.Convert.ToInt32(_inputFieldAddAttackPower.text);
            //远程武器基础攻击力
            long basePower = PersistentSingleton<PlayerController>.Instance.Player.GetAttributeWeaponAttributeValue(CharacterAttributeName.AttackPower);
            // The typed amount is added to the weapon's base value and stored as the attack power,
            // so an input of 50 over a base of 120 sets 170; the int is widened to long before the
            // addition.
            PersistentSingleton<PlayerController>.Instance.Player.SetAttributeValue(CharacterAttributeName.AttackPower, addNum + basePower);
        }

        private void OnAddWeaponAttribute()
        {
            int weaponID = System.Convert.ToInt32(_inputFieldWeaponAttribute.text);
            // The ID selects a weapon-attribute config, which is passed to the player unchanged.
            ConfAssetAttributeWeapon weaponAttributeConf = PersistentSingleton<GameManager>.Instance.GetConfAssetAttributeWeapon(weaponID);
            PersistentSingleton<PlayerController>.Instance.Player.AddAttributeWeapon(weaponAttributeConf);
        }

        private void OnAddWeaponScene()
        {
            int weaponID = System.Convert.ToInt32(_inputFieldWeaponScene.text);
            ConfAssetSceneWeapon weaponConf = PersistentSingleton<GameManager>.Instance.GetConfAssetSceneWeapon(weaponID);
            PersistentSingleton<PlayerController>.Instance.Player.AddSceneWeapon(weaponConf);
        }

        private void OnAddEquipment()
        {
            int equipID = System.Convert.ToInt32(_inputFieldEquipment.text);
            ConfAssetEquip scriptableEquip = PersistentSingleton<GameManager>.Instance.GetEquipConfig(equipID);
            PersistentSingleton<PlayerController>.Instance.Player.AddAndEquip(scriptableEquip);
        }

        private void OnAddGold()
        {
            // Gold is parsed as a 64-bit value, unlike the ID fields, so amounts beyond the int
            // range are accepted; a negative number is passed on as is.
            long addNum = System.Convert.ToInt64(_inputFieldGold.text);
            PersistentSingleton<GameManager>.Instance.MoneyManager.AddMoney(MoneyType.Gold, addNum);
        }

        private void OnAddPassive()
        {
            int passiveID = System.Convert.ToInt32(_inputFieldPassive.text);
            ConfAssetPassiveSkill passiveSkillConf = PersistentSingleton<GameManager>.Instance.GetConfAssetPassiveSkill(passiveID);
            // The as cast gives null when the passive config is not a ConfAssetAddAttribute, and
            // the event that follows lets listeners react to the new passive skill.
            PersistentSingleton<GameManager>.Instance.m_passiveSkillManager.Add(passiveSkillConf as ConfAssetAddAttribute);
            GameEvent.OnSelectPassiveSkill.Invoke();
        }

        private void OnAddActive()
        {
            int activeID = System.Convert.ToInt32(_inputFieldActive.text);
            ConfAssetActiveSkill activeSkillConf = PersistentSingleton<GameManager>.Instance.GetConfAssetActiveSkill(activeID);
            // No manager is called here, so the active skill is applied by the listeners of
            // OnSelectActiveSkill.
            GameEvent.OnSelectActiveSkill.Invoke(activeSkillConf);
        }

        private void OnAddShip()
        {
            int shipID = System.Convert.ToInt32(_inputFieldShip.text);
            ConfAssetItemShip shipConfig = PersistentSingleton<GameManager>.Instance.GetConfAssetShip(shipID);
            // Ships go into the inventory as items rather than onto the player.
            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(shipConfig);
        }
        

        //-------暂停游戏----------
        private void OnEnable()
        {
            // Input switches before time stops, and OnDisable undoes these two steps in reverse
            // order.
            PersistentSingleton<GameManager>.Instance.SwitchUIInput();
            PersistentSingleton<GameManager>.Instance.StopTime();
        }

        private void OnDisable()
        {
            PersistentSingleton<GameManager>.Instance.ResumeTime();
            PersistentSingleton<GameManager>.Instance.SwitchGameInput();
        }
    }
}
