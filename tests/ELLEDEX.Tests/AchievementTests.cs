using Steamworks;
using UnityEngine;
using Xunit;
using static ELLEDEX.Tests.Flow;
using static SteamAchievementManager;

namespace ELLEDEX.Tests
{
    /// <summary>The Steam stats and achievements the game's events reach, through the Steam stand-in.</summary>
    public class AchievementTests : EngineTest
    {
        static bool Unlocked(Achievement a) => SteamUserStats.GetAchievement(a.ToString(), out bool done) && done;

        static int Stat(string name) => SteamUserStats.GetStat(name, out int v) ? v : -1;

        [Fact]
        public void PlayUnlocksEachRuledAchievementAndStoresTheStats()
        {
            SteamUserStats.ResetAllStats(true);
            // An earlier run of the game passed the other two boss levels with the human lord, and did twelve tasks.
            SteamUserStats.SetStat("STAT_HUMAN_PASS_MASK", 1 << 11 | 1 << 15);
            SteamUserStats.SetStat("TASK_COMPLETE", 12);
            StartToMainMenu();

            // Building 41's tech, bought up to level 10 in the tech panel.
            Click("MainMenu/PanelRoleSelect/Tech");
            for (int i = 0; i < 9; i++)
            {
                Click("MainMenu/PanelTech/Building41");
                Engine.Step(30);
            }
            Assert.False(Unlocked(Achievement.ACH_TECH_BUILDING_41));
            Click("MainMenu/PanelTech/Building41");
            Engine.Step(30);
            Assert.True(Unlocked(Achievement.ACH_TECH_BUILDING_41));
            Click("MainMenu/PanelTech/Close");
            Engine.Step(30);

            // The barracks (building 41) placed at home.
            Click("MainMenu/PanelRoleSelect/Card1");
            Click("MainMenu/PanelRoleInit/Buildings/GridInitSkillSelect(Clone)");
            Click("MainMenu/PanelRoleInit/Start");
            Click("MainMenu/PanelRoleInit/Confirm/Yes");
            Click("MainMenu/PanelRoleSelected/Go");
            WaitForScene("Home");
            Assert.False(Unlocked(Achievement.ACH_MORTGAGE));
            CityTests.Place<Barracks>(41, 4, -3);
            Assert.True(Unlocked(Achievement.ACH_MORTGAGE));

            // The money rule reads the balance: two gains of 6000 reach it, one does not.
            GM.MoneyManager.AddMoney(MoneyType.Gold, 6000);
            Assert.False(Unlocked(Achievement.ACH_MONEY_GOLD_10000));
            GM.MoneyManager.AddMoney(MoneyType.Gold, 6000);
            Assert.True(Unlocked(Achievement.ACH_MONEY_GOLD_10000));

            GameEvent.OnTotalScore(5999);
            Assert.False(Unlocked(Achievement.ACH_TOTAL_SCORE_6000));
            GameEvent.OnTotalScore(6500);
            Assert.True(Unlocked(Achievement.ACH_TOTAL_SCORE_6000));

            // A death in the first level counts, not in the boss level.
            WalkUpInto("L1-1");
            var player = PlayerController.Instance.Player;
            player.TakeDamage(1000000, player.transform.position, Vector2.zero);
            Assert.True(Unlocked(Achievement.ACH_GO_HOME_KID));
            Assert.False(Unlocked(Achievement.ACH_BIOHAZARD));
            WaitForScene("Home");

            // The boss level L1-5: the boss's death passes it, and the other kills win it, a task done.
            Click("Home/LevelSelect/Open");
            Click("Home/LevelSelect/PanelLevelSelect/Level2");
            WaitForScene("L1-5");
            var boss = Object.FindObjectOfType<EnemyBehaivor>();
            boss.TakeDamage(1000, boss.transform.position, Vector2.zero);
            Assert.Equal(1 << 5 | 1 << 11 | 1 << 15, Stat("STAT_HUMAN_PASS_MASK"));
            Assert.True(Unlocked(Achievement.ACH_STAR_LORD));
            Assert.False(Unlocked(Achievement.ACH_TASK_COMPLETE_13));
            foreach (var enemy in Object.FindObjectsOfType<IDamageable>())
                if (enemy.GetCharacterType() == CharacterType.Enemy) enemy.TakeDamage(1000, enemy.transform.position, Vector2.zero);
            Engine.Step(2);
            Assert.True(Unlocked(Achievement.ACH_TASK_COMPLETE_13));

            Engine.Step();
            Assert.Equal((10000, 13, 10, 6000), (Stat("MONEY_GOLD"), Stat("TASK_COMPLETE"), Stat("TECH_BUILDING"), Stat("TOTAL_SCORE")));
            Assert.Contains((LogType.Log, "Achievement 'ACH_GO_HOME_KID' unlocked!"), Log);
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    }
}
