/*
 * Drives the start from GameStart to the MainMenu scene and checks what GameManager holds there:
 * the selected lord and its tech money, the save file written under the data folder and read back
 * on a later start, clearing the save, recovery from a broken save, and preferences kept across
 * starts. Restart rebuilds the engine on the same data folder, so anything a test saves or sets is
 * there for the second start. Saving waits for a Player object, which AddPlayer puts in the scene
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static ELLEDEX.UIGridSkillSelect;

namespace ELLEDEX.Tests
{
    /// <summary>The start as the host runs it (GameStart, then MainMenu), the save and the preferences.</summary>
    public class StartTests : EngineTest
    {
        static GameManager GM => GameManager.Instance;
        /// <summary>
        /// The save's path under the test's data folder; tests check it for existence or plant a
        /// broken file there before starting.
        /// </summary>
        string SaveFile => Path.Combine(DataPath, "Save", "Player.data");
        /// <summary>
        /// Read through GameManager.Instance on each use, so after Restart it reports the new
        /// instance's money.
        /// </summary>
        long Tech => GM.MoneyManager.GetMoney(MoneyType.Tech);

        internal static void StartToMainMenu() => Flow.StartToMainMenu();

        /// <summary>
        /// A new start with the same data folder. Ending the old run destroys the GameManager before
        /// the main menu, whose PanelRoleSelect.OnDisable then misses it; the log is the new start's.
        /// </summary>
        void Restart()
        {
            // The log is cleared after Reset, so messages from tearing down the old run don't
            // count against the new start.
            Engine.Reset();
            Log.Clear();
            StartToMainMenu();
        }

        /// <summary>GameManager.Save waits for a player; this is the bare one it reads.</summary>
        static void AddPlayer()
        {
            var go = new GameObject("Player");
            go.AddComponent<Player>();
            go.AddComponent<PlayerController>();
        }

        [Fact]
        public void TheStartShowsTheMainMenuWithTheGameManagerReady()
        {
            StartToMainMenu();

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.NotNull(GM);
            Assert.Equal(1, GM.GetSelectedCharacter().m_id);
            Assert.Equal(GM.GetSelectedCharacter().m_techMoney, Tech);
            var screen = UIHost.Screen().ToList();
            Assert.Contains("MainMenu/PanelRoleSelect/Card1/Name text: 人类领主", screen);
            Assert.Contains("MainMenu/PanelRoleSelect/Card2/Name text: 机械领主", screen);
            // No line of the main menu's screen belongs to GameManager's own UI.
            Assert.DoesNotContain(screen, l => l.StartsWith("GameManager/"));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
            // No player yet, so nothing is saved.
            Assert.False(File.Exists(SaveFile));
        }

        [Fact]
        public void SaveWritesThePlayerDataAndTheNextStartRestoresIt()
        {
            StartToMainMenu();
            AddPlayer();
            var bag = GM.InventoryManager;
            bag.AddItem(GM.GetEquipConfig(101));
            bag.AddItem(GM.GetEquipConfig(101));
            bag.AddItem(GM.GetConfAssetShip(201));
            bag.AddItem(GM.GetConfAssetShip(201));
            bag.AddItem(GM.GetConfAssetMotherShip(301));
            // The default lord's 10000 tech less 2500 gives the 7500 that the save and the next
            // start both show.
            GM.MoneyManager.AddMoney(MoneyType.Tech, -2500);
            GM.TechManager.ConvertFromSaveData(new List<SaveSkillTypeData>
            {
                new SaveSkillTypeData { skillType = SkillType.Building, skills = { new SaveSkillLevel { skillId = 41, level = 3 } } },
            });
            GM.Save();

            var saved = SaveSystem.Load<PlayerSaveData>(GameManager.SaveFile);
            Assert.True(File.Exists(SaveFile));
            // The two copies of equipment 101 stay as two entries, while the two ships with id 201
            // merge into one entry with count 2.
            Assert.Equal(new[] { 101, 101 }, saved.inventoryItems.Select(i => i.id));
            Assert.Equal((201, 2), (saved.ships.Single().id, saved.ships.Single().count));
            Assert.Equal(301, saved.matherShips.Single().id);
            Assert.Equal(7500, saved.moneys.Single(m => m.type == MoneyType.Tech).amount);

            Restart();
            Assert.Equal(7500, Tech);
            Assert.Equal(3, GM.TechManager.GetLevel(SkillType.Building, 41));
            // The bag and the mother ships wait in the save data for the player to load them.
            Assert.Equal(2, GM.SaveData.inventoryItems.Count);
            Assert.Equal(301, GM.SaveData.matherShips.Single().id);
            Assert.Contains(Log, l => l.text.StartsWith("Successfully load data from"));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }

        [Fact]
        public void ClearSaveWritesAFreshSaveOfTheSelectedLord()
        {
            StartToMainMenu();
            // Lord 2 is picked before ClearSave, so the fresh save takes that lord's 6000 tech
            // rather than the default lord's 10000.
            GM.SetCharacterConfig(2);
            AddPlayer();
            GM.InventoryManager.AddItem(GM.GetConfAssetMotherShip(301));
            GM.TechManager.ConvertFromSaveData(new List<SaveSkillTypeData>
            {
                new SaveSkillTypeData { skillType = SkillType.ShipUpgrade, skills = { new SaveSkillLevel { skillId = 201, level = 2 } } },
            });

            GM.ClearSave();

            Assert.Equal(6000, Tech);
            Assert.Equal(0, GM.TechManager.GetLevel(SkillType.ShipUpgrade, 201));
            var saved = SaveSystem.Load<PlayerSaveData>(GameManager.SaveFile);
            Assert.Equal(6000, saved.moneys.Single(m => m.type == MoneyType.Tech).amount);
            Assert.Empty(saved.matherShips);
            Assert.Empty(saved.skillData);
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }

        [Fact]
        public void ASaveThatIsNotJsonGivesAFreshSave()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            // Truncated JSON: the start must fall back to a fresh save with 10000 tech and no
            // skills, and log no warning or error.
            File.WriteAllText(SaveFile, "{ \"moneys\": [ broken");

            StartToMainMenu();

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(10000, Tech);
            Assert.Empty(GM.SaveData.skillData);
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }

        [Fact]
        public void LordDifficultyAndLanguageStayInPlayerPrefsAcrossStarts()
        {
            StartToMainMenu();
            GM.SetCharacterConfig(2);
            // The difficulty is set through the main menu's slider; after the restart, value 3
            // reads back as LevelDifficulty.Hard and the slider shows 3 again.
            UIHost.Find("MainMenu/PanelRoleSelect/Difficulty").GetComponent<Slider>().value = 3;
            GM.m_systemConf.SetLanguage(LocalEnum.En);

            Restart();

            // Lord, difficulty and language all come back after Restart, which rebuilds the
            // GameManager but keeps PlayerPrefs.
            Assert.Equal(2, GM.GetSelectedCharacter().m_id);
            Assert.Equal(6000, Tech);
            Assert.Equal(LevelDifficulty.Hard, GM.LevelDifficulty);
            Assert.Equal(LocalEnum.En, GM.m_systemConf.m_local);
            var screen = UIHost.Screen().ToList();
            Assert.Contains("MainMenu/PanelRoleSelect/SelectedRole image: Art/Character/Head_2", screen);
            Assert.Contains("MainMenu/PanelRoleSelect/Difficulty slider: 3", screen);
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    }
}
