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
            // An earlier run of the game passed the third boss level with the human lord.
            SteamUserStats.SetStat("STAT_HUMAN_PASS_MASK", 1 << 15);
            StartToLevel(1);

            // The money rule reads the balance: two gains of 6000 reach it, one does not.
            GM.MoneyManager.AddMoney(MoneyType.Gold, 6000);
            Assert.False(Unlocked(Achievement.ACH_MONEY_GOLD_10000));
            GM.MoneyManager.AddMoney(MoneyType.Gold, 6000);
            Assert.True(Unlocked(Achievement.ACH_MONEY_GOLD_10000));

            GameEvent.OnLevelTaskComplete(1);
            GameEvent.OnLevelTaskComplete(2);
            Assert.Equal(32 | 1 << 15, Stat("STAT_HUMAN_PASS_MASK"));
            Assert.False(Unlocked(Achievement.ACH_STAR_LORD));

            GameEvent.OnTechUpgrade(UIGridSkillSelect.SkillType.Building, 41, 9);
            GameEvent.OnTechUpgrade(UIGridSkillSelect.SkillType.ShipUpgrade, 41, 10);
            Assert.False(Unlocked(Achievement.ACH_TECH_BUILDING_41));
            GameEvent.OnTechUpgrade(UIGridSkillSelect.SkillType.Building, 41, 10);
            Assert.True(Unlocked(Achievement.ACH_TECH_BUILDING_41));

            GameEvent.OnTotalScore(5999);
            Assert.False(Unlocked(Achievement.ACH_TOTAL_SCORE_6000));
            GameEvent.OnTotalScore(6500);
            Assert.True(Unlocked(Achievement.ACH_TOTAL_SCORE_6000));

            // Buildings count only at home; a death counts only in its named level.
            GameEvent.OnBuildingCreate(41);
            Assert.False(Unlocked(Achievement.ACH_MORTGAGE));
            GameEvent.OnPlayerDead();
            Assert.False(Unlocked(Achievement.ACH_GO_HOME_KID));

            Engine.Step();
            Assert.Equal((10000, 10, 6000), (Stat("MONEY_GOLD"), Stat("TECH_BUILDING"), Stat("TOTAL_SCORE")));

            SingletonMonoBehaviour<LevelManager>.Instance.AddScore(1);
            WalkRightInto("Level2");
            GameEvent.OnLevelTaskComplete(3);
            Assert.True(Unlocked(Achievement.ACH_STAR_LORD));
            GM.GoHome();
            WaitForScene("Home");
            GameEvent.OnBuildingCreate(46);
            Assert.False(Unlocked(Achievement.ACH_MORTGAGE));
            GameEvent.OnBuildingCreate(45);
            Assert.True(Unlocked(Achievement.ACH_MORTGAGE));

            GM.LoadScene("L1-1");
            WaitForScene("L1-1");
            var player = PlayerController.Instance.Player;
            player.TakeDamage(1000000, player.transform.position, Vector2.zero);
            Assert.True(Unlocked(Achievement.ACH_GO_HOME_KID));
            Assert.False(Unlocked(Achievement.ACH_BIOHAZARD));
            Engine.Step();
            Assert.Contains((LogType.Log, "Achievement 'ACH_GO_HOME_KID' unlocked!"), Log);
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    }
}
