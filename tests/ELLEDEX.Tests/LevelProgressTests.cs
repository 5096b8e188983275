/*
 * Drives one level from the home screen to its result and back: it picks Normal on the lord
 * select, walks into L1-1, then raises task, kill and money events by hand and reads the HUD and
 * the Win panel after each one. Kill events move the PanelKillMonster counter. Its target changes
 * from 1 to 5 after the first kill, and the fifth counted kill passes the level. The Tech the win
 * pays is checked both in the money manager and in the save file. The test ends by closing the Win
 * panel and waiting for the Home scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Xunit;
using static ELLEDEX.Tests.Flow;

namespace ELLEDEX.Tests
{
    /// <summary>A level's kills, tasks, difficulty set, rewards by kill count, and its result.</summary>
    public class LevelProgressTests : EngineTest
    {
        const string Kill = "GameManager/Canvas/PanelKillMonster/";
        const string Win = "Progress/Result/Win/";

        [Fact]
        public void KillsRevealRewardsAndTheWinWhoseResultPaysTheScoreAsTech()
        {
            StartToHome();
            // At home the lord select opens by its button; a press at the difficulty slider's middle sets Normal.
            Click("MainMenu/Lords");
            Mouse.current.position.Set(new Vector2(960, 140));
            Engine.Step();
            Click("MainMenu/PanelRoleSelect/Difficulty");
            // The slider press is read back from PlayerPrefs, where Normal is stored as 2.
            Assert.Equal(2, PlayerPrefs.GetInt("STAR_LORD_LEVEL_DIFFICULTY"));
            WalkUpInto("L1-1");
            // Only the marker for the chosen difficulty exists under Progress, so Easy and Hard
            // must both be absent.
            Assert.Equal(new[] { "Normal" }, new[] { "Easy", "Normal", "Hard" }.Where(n => UIHost.Find("Progress/" + n) != null));
            // One of the level's props, by weight.
            Assert.Single(new[] { "Barrel", "Rocks" }, n => UIHost.Find("Level1/Props/" + n) != null);
            // Before any kill, the counter's target is 1, the first reward threshold.
            Assert.True(Shows(Kill + "Count text: 0/1"));

            var passed = new List<(LevelPassMask, RaceType)>();
            GameEvent.OnLevelPassed += (l, r) => passed.Add((l, r));
            // Task ids 1 and 9 do not pass the level. Passing waits for task 2, and the handler
            // then records exactly one (LV1_1, Human) pair.
            GameEvent.OnLevelTaskComplete(1);
            GameEvent.OnLevelTaskComplete(9);
            Assert.Empty(passed);
            GameEvent.OnLevelTaskComplete(2);
            Assert.Equal(new[] { (LevelPassMask.LV1_1, RaceType.Human) }, passed);

            GameEvent.OnEnemyDead(CharacterType.Enemy);
            Assert.NotNull(UIHost.Find("Progress/Reward"));
            // After one kill the reward shows and the target moves to 5, the win threshold.
            Assert.True(Shows(Kill + "Count text: 1/5"));
            Assert.True(Shows(Kill + "Icon image: Art/Item/Reward"));
            // Gold gained is 30 and 10 is spent. The result's resource row later shows 30, so
            // spending does not lower it.
            GM.MoneyManager.AddMoney(MoneyType.Gold, 30);
            GM.MoneyManager.SubMoney(MoneyType.Gold, 10);
            Engine.Step(200);
            // Tech is read before the win, so the later checks see only what the result pays.
            long tech = GM.MoneyManager.GetMoney(MoneyType.Tech);
            var level = SingletonMonoBehaviour<LevelManager>.Instance;
            Assert.False(level.IsPassed);

            // A boss counts three kills; the win shows at five, passes the level and pays its result.
            GameEvent.OnEnemyDead(CharacterType.Boss);
            Assert.True(Shows(Kill + "Count text: 4/5"));
            Assert.False(level.IsPassed);
            GameEvent.OnEnemyDead(CharacterType.Enemy);
            Assert.True(level.IsPassed);
            // Worked example: with 2 weapons the total is 500 + 2 * 10 = 520. The expected value
            // follows the weapon count at the moment of the win.
            long score = 500 + PlayerController.Instance.Player.WeaponCount * 10;
            // Two Enemy kills and one Boss kill: the boss counts three toward the target but one
            // in its own row.
            Assert.True(Shows(Win + "击杀敌军 text: 2"));
            Assert.True(Shows(Win + "击杀领主 text: 1"));
            Assert.True(Shows(Win + "获得资源 text: 30"));
            Assert.True(Shows(Win + "建筑留存 text: 0"));
            Assert.True(Shows(Win + "本局用时 text: 00:05"));
            Assert.True(Shows(Win + "分数总计 text: " + score));
            Assert.Equal(tech + score, GM.MoneyManager.GetMoney(MoneyType.Tech));
            // The payment is also saved, so the reloaded Tech amount must match the live one.
            var saved = SaveSystem.Load<PlayerSaveData>(GameManager.SaveFile);
            Assert.Equal(tech + score, saved.moneys.Single(m => m.type == MoneyType.Tech).amount);

            Click(Win + "Close");
            // The score blinks, then the scene changes.
            Assert.False(Shows(Win + "分数总计 text: " + score));
            Assert.False(GM.InputControl.m_playerInputActions.Gameplay.enabled);
            WaitForScene("Home");
            Assert.Null(UIHost.Find("GameManager/Canvas/PanelKillMonster"));
            // The total row's appearance is logged three times across the result and its blink,
            // before the scene changes.
            Assert.Equal(3, Log.Count(l => l.text == "出现 分数总计"));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    }
}
