/*
 * Opens the GM panel from the level HUD, presses each grant button and checks the state each one
 * changes. While the panel is open, time is stopped and gameplay input is off; Close restores
 * both. Amounts come from each row's TMP input field. A non-numeric entry throws a
 * FormatException, which is logged, and the gold stays at zero. Steam stats are reset first, so
 * the gold achievement and the ResetSteam button are observed from a known state.
 */
using System;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static ELLEDEX.Tests.Flow;

namespace ELLEDEX.Tests
{
    /// <summary>The GM panel from the HUD: pause and UI input while open, a grant per button, god mode, the Steam reset.</summary>
    public class PanelGMTests : EngineTest
    {
        const string Panel = "GameManager/Canvas/PanelGM/";

        [Fact]
        public void EachButtonGrantsWhatItNamesWhileTheGameWaits()
        {
            SteamUserStats.ResetAllStats(true);
            StartToLevel(1);
            var player = PlayerController.Instance.Player;
            // HP before any damage; god mode must keep it at this value.
            long hp = GameSetup.Hp(player);

            Click("GameManager/Canvas/PanelGamePlay/GM");
            Assert.Equal(0, Time.timeScale);
            Assert.False(GM.IsInputGameAction());

            // An entry that is not a number grants nothing.
            UIHost.Find(Panel + "Gold/Input").GetComponent<TMP_InputField>().text = "many";
            Click(Panel + "Gold/Add");
            Assert.Equal(0, GM.MoneyManager.GetMoney(MoneyType.Gold));
            Assert.Contains(Log, l => l.type == LogType.Exception && l.text.Contains(nameof(FormatException)));
            // The log is cleared so the final check for non-Log entries ignores this expected
            // exception.
            Log.Clear();
            UIHost.Find(Panel + "Gold/Input").GetComponent<TMP_InputField>().text = "10000";
            Click(Panel + "Gold/Add");
            Assert.Equal(10000, GM.MoneyManager.GetMoney(MoneyType.Gold));
            // 10000 gold reaches the gold achievement's threshold.
            Assert.True(SteamUserStats.GetAchievement("ACH_MONEY_GOLD_10000", out bool rich) && rich);

            long attack = player.GetAttributeValue(CharacterAttributeName.AttackPower);
            Click(Panel + "Passive/Add");
            // Passive skill 601 at level 1 adds 5 attack power.
            Assert.Equal(attack + 5, player.GetAttributeValue(CharacterAttributeName.AttackPower));
            Assert.Equal(1, GM.m_passiveSkillManager.Data[601].m_level);
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/PassiveSkills/GridPlayerPassiveSkill(Clone)/Icon image: Art/Skill/Skill_601"));
            Click(Panel + "Active/Add");
            Assert.Contains("GameManager/Canvas/PanelGamePlay/ActiveSkills/GridPlayerActiveSkill(Clone)/Icon image: Art/Skill/Skill_502", UIHost.Screen());
            Click(Panel + "Ship/Add");
            Assert.NotNull(GM.InventoryManager.GetShip(202));
            Click(Panel + "Equipment/Add");
            Assert.Equal(101, player.GetEquipItem(EquipPos.Body).EquipConfig.m_id);
            int weapons = player.WeaponCount;
            long power = player.GetAttributeWeaponAttributeValue(CharacterAttributeName.AttackPower);
            Click(Panel + "WeaponScene/Add");
            Click(Panel + "WeaponAttribute/Add");
            Assert.Equal(weapons + 2, player.WeaponCount);
            // The two weapon buttons together add two weapons and 10 weapon attack power. power is
            // updated in place for the next check.
            Assert.Equal(power += 10, player.GetAttributeWeaponAttributeValue(CharacterAttributeName.AttackPower));
            Click(Panel + "AttackPower/Add");
            // The total attack power is checked against the weapon attribute sum plus the button's
            // 50.
            Assert.Equal(power + 50, player.GetAttributeValue(CharacterAttributeName.AttackPower));

            Click(Panel + "God");
            // In god mode, 100 damage leaves HP unchanged.
            player.TakeDamage(100, player.transform.position, Vector2.zero);
            Assert.Equal(hp, GameSetup.Hp(player));

            Click(Panel + "ResetSteam");
            // The reset clears both the achievement and the gold stat.
            Assert.False(SteamUserStats.GetAchievement("ACH_MONEY_GOLD_10000", out rich) && rich);
            Assert.True(SteamUserStats.GetStat("MONEY_GOLD", out int gold) && gold == 0);

            Click(Panel + "Close");
            Assert.Null(UIHost.Find(Panel));
            Assert.Equal(1, Time.timeScale);
            Assert.True(GM.IsInputGameAction());
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    }
}
