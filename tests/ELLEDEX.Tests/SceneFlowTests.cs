/*
 * Drives the game end to end through the Flow helpers and UIHost. They click and hover by
 * hierarchy path, read the screen as text lines of the form "path text: …" or "path image: …", and
 * step the engine by frames. Each test starts from the main menu or from home, and its assertions
 * combine visible UI lines with GameManager state, PlayerPrefs, the save file under DataPath and
 * the captured log. Engine.Reset followed by a fresh start models a second launch, which is how
 * the tests check what the save keeps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Xunit;
using static ELLEDEX.Tests.Flow;

namespace ELLEDEX.Tests
{
    /// <summary>The lord choice and its loadout, and the way from the main menu through the home scene and the levels.</summary>
    public class SceneFlowTests : EngineTest
    {
        /// <summary>
        /// Prefix of the lord loadout panel's paths. Below, "(Clone)[1]" addresses the second
        /// sibling with that name, and the bare "(Clone)" addresses the first.
        /// </summary>
        const string Init = "MainMenu/PanelRoleInit/";

        [Fact]
        public void ALordsLoadoutIsPickedUpToItsCapAndConfirmed()
        {
            StartToMainMenu();
            // Card2 opens the loadout of lord id 2, as PlayerPrefs confirms once Start is clicked.
            Click("MainMenu/PanelRoleSelect/Card2");

            // Lord 2 offers one building, two active skills and two ships.
            Assert.True(Shows(Init + "Name text: 机械领主"));
            Assert.True(Shows(Init + "Ships/GridInitSkillSelect(Clone)[1]/Icon image: Art/Item/Ship_202"));
            Assert.True(Shows(Init + "ActiveSkills/GridInitSkillSelect(Clone)[1]/Icon image: Art/Skill/Skill_502"));
            // The absence of a second building card shows that this lord offers only one building.
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Init + "Buildings/GridInitSkillSelect(Clone)[1]"));

            // Hovering fills the Tip with the ship's description and cost, and Leave must remove
            // every Tip line, not just hide the text.
            UIHost.Hover(Init + "Ships/GridInitSkillSelect(Clone)[1]");
            Assert.True(Shows(Init + "Tip/Text text: 重型驱逐舰，火力强大"));
            Assert.True(Shows(Init + "Tip/Cost/Value text: 150"));
            UIHost.Leave(Init + "Ships/GridInitSkillSelect(Clone)[1]");
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Init + "Tip/"));

            // Two ships are picked, which fills the cap, so the following click on the building is
            // ignored.
            Click(Init + "Ships/GridInitSkillSelect(Clone)[1]");
            Click(Init + "Ships/GridInitSkillSelect(Clone)");
            Click(Init + "Buildings/GridInitSkillSelect(Clone)");
            // The cap is two: the building stays unpicked.
            Assert.True(Shows(Init + "Count text: 2/2"));
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Init + "Buildings/GridInitSkillSelect(Clone)/Selected"));

            // The handler is subscribed before Start so that the event raised by the confirmation
            // is caught.
            bool raised = false;
            GameEvent.OnRoleSelected += () => raised = true;
            // The cap is already reached, so Start confirms at once, without the "more picks"
            // dialog seen in the next test.
            Click(Init + "Start");

            Assert.True(raised);
            Assert.Equal(2, PlayerPrefs.GetInt("SelectedCharacterId"));
            // Ship 202 was clicked first, yet the list reads 201, 202, so the picks keep the order
            // of the offered grid rather than the order of the clicks.
            Assert.Equal(new[] { 201, 202 }, GM.m_initShip.Select(s => s.m_id));
            Assert.Empty(GM.m_initBuilding);
            Assert.Empty(GM.m_initActiveSkill);
            Assert.True(Shows("MainMenu/PanelRoleSelected/Name text: 机械领主"));
            Assert.True(Shows("MainMenu/PanelRoleSelected/Items/GridInitSkillSelected(Clone)[1] image: Art/Item/Ship_202"));
            // Confirming closes the whole loadout panel and shows the chosen lord on
            // PanelRoleSelected instead.
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Init));

            // The run starts with the picked ships in the bag and on the HUD, and with the Tech of
            // the save the start made, which the second lord's card does not promise otherwise.
            Assert.True(Shows("MainMenu/PanelRoleSelect/Card2/Desc text: 冷酷的机械军团之主"));
            // Go loads Home, where the bag and the HUD's ship slots are filled from GM.m_initShip.
            Click("MainMenu/PanelRoleSelected/Go");
            WaitForScene("Home");
            Assert.Equal(new[] { 201, 202 }, GM.InventoryManager.Ship.Select(s => s.m_config.m_id));
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/Ships/Ship2/Icon image: Art/Item/Ship_202"));
            Assert.Equal(10000, GM.MoneyManager.GetMoney(MoneyType.Tech));
        }

        [Fact]
        public void FewerPicksAskFirstAndEscapeGoesBackWithTheOtherLordsChoices()
        {
            StartToMainMenu();
            Click("MainMenu/PanelRoleSelect/Card1");
            Assert.True(Shows(Init + "Buildings/GridInitSkillSelect(Clone)[1]/Icon image: Art/Building/Building_42"));
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Init + "Ships/GridInitSkillSelect(Clone)[1]"));

            // Lord 1 offers a building but none was picked, so Start asks for confirmation instead
            // of starting.
            Click(Init + "Start");
            Assert.True(Shows(Init + "Confirm/Text text: 还可以选择更多，确定开始吗？"));
            // No closes only the dialog; the loadout stays open with its picks.
            Click(Init + "Confirm/No");
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Init + "Confirm/"));

            // The key is set and then released in separate frames so that the input system
            // registers one press.
            Keyboard.current[Key.Escape].Set(true);
            Engine.Step();
            Keyboard.current[Key.Escape].Set(false);
            Engine.Step();
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Init));
            Assert.True(Shows("MainMenu/PanelRoleSelect/Card1/Name text: 人类领主"));
            // Opening Card1 already made lord 1 the selected character, and escaping the loadout
            // does not undo that.
            Assert.Equal(1, GM.GetSelectedCharacter().m_id);

            // Escape on the lord list leaves its button, which brings it back.
            Press(Key.Escape);
            Assert.Null(UIHost.Find("MainMenu/PanelRoleSelect"));
            Click("MainMenu/Lords");
            Assert.True(Shows("MainMenu/PanelRoleSelect/Card1/Name text: 人类领主"));
        }

        [Fact]
        public void PlayGoesHomeThroughTheLevelsAndBackAndTheNextStartLoadsItsSave()
        {
            StartToMainMenu();
            Click("MainMenu/PanelRoleSelect/Card2");
            Click(Init + "Start");
            // Yes accepts starting with fewer picks than the cap.
            Click(Init + "Confirm/Yes");
            Click("MainMenu/PanelRoleSelected/Go");
            // The scene-change action loads the home scene at once, behind the loading panel.
            WaitForScene("Home");

            // Kept so the test can check that the same player object survives every scene change.
            var player = PlayerController.Instance;
            // Baseline HpMax before the save is edited; the last assertion expects this value plus
            // 50.
            long hpMax = player.Player.GetAttributeValue(CharacterAttributeName.HpMax);
            // The player object is named after the lord id: "Player2" here and "Player1" in the
            // home-replacement test.
            Assert.Equal("Player2", player.name);
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/Home/Title text: 主城"));
            // Once Home is running, both the fade panel and the loading panel must be gone.
            Assert.Null(UIHost.Find("GameManager/Canvas/PanelFade"));
            Assert.Null(UIHost.Find("GameManager/Canvas/PanelLoadScene"));
            // Reaching Home writes Player.data in the Save folder.
            Assert.True(File.Exists(Path.Combine(DataPath, "Save", "Player.data")));

            WalkUpInto("L1-1");
            Assert.Same(player, PlayerController.Instance);
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith("GameManager/Canvas/PanelGamePlay/Home/"));
            // The door of the first level starts closed.
            var door = Object.FindObjectOfType<SceneDoor>();
            Assert.False(door.m_opened);
            // The level's two frigates wait in the bag, on the HUD, for a place.
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/Ships/Ship1/Count text: 2"));

            // The closed door lets the player walk past it; a score opens it, and walking back in fades
            // out of the level and loads the next one.
            Keyboard.current[Key.D].Set(true);
            // With the door closed, 200 frames of D carry the player past it to beyond x = 9
            // without any scene change.
            Engine.Step(200);
            Keyboard.current[Key.D].Set(false);
            Assert.Equal("L1-1", Scene);
            Assert.True(player.transform.position.x > 9);
            // The precision argument compares to 3 decimal places, so the camera's x tracks the
            // player's x.
            Assert.Equal(player.transform.position.x, SingletonMonoBehaviour<CinemachineCameraShaker>.Instance.transform.position.x, 3);
            // A single point is enough to open this level's door and switch its Animator to the
            // Open state.
            SingletonMonoBehaviour<LevelManager>.Instance.AddScore(1);
            Assert.True(door.m_opened);
            Assert.True(door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"));
            Keyboard.current[Key.A].Set(true);
            // Walking left back into the open door starts the fade, and the scene changes only
            // after it, so L1-1 is still current at this point.
            StepUntil(() => UIHost.Find("GameManager/Canvas/PanelFade") != null);
            Assert.Equal("L1-1", Scene);
            Keyboard.current[Key.A].Set(false);
            // The level after L1-1 is L1-5, and the player appears at its spawn point left of the
            // origin.
            WaitForScene("L1-5");
            // Each level puts the player at its spawn point.
            Assert.True(player.transform.position.x < 0);

            // L1-5's door also opens after one point and leads back Home.
            SingletonMonoBehaviour<LevelManager>.Instance.AddScore(1);
            WalkRightInto("Home");
            // The player arrives where it left the level, away from the home's door.
            Engine.Step(120);
            Assert.Equal("Home", Scene);
            Assert.Same(player, PlayerController.Instance);
            Assert.Equal(player.transform.position.x, SingletonMonoBehaviour<CinemachineCameraShaker>.Instance.transform.position.x, 3);
            // Entering Home empties the bag's ships, and the HUD with it.
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith("GameManager/Canvas/PanelGamePlay/Ships/"));
            // The whole run may log only plain Log entries: no warnings, errors or exceptions.
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);

            // The log is cleared after the reset so that the next assertion sees only the second
            // start's lines.
            Engine.Reset();
            Log.Clear();
            // The equipped pistol's saved attributes count once it is back on.
            var save = SaveSystem.Load<PlayerSaveData>(GameManager.SaveFile);
            // The save on disk is edited directly: item 701 gains +50 HpMax, which must reach the
            // player once the item is equipped again.
            save.inventoryItems.Single(i => i.id == 701).attributes.m_list.Add(new CharacterAttribute { m_name = CharacterAttributeName.HpMax, m_value = 50 });
            SaveSystem.Save(SaveSystem.GetSaveFileName(GameManager.SaveFile), save);
            StartToMainMenu();
            // This log line shows that the second start read the existing save.
            Assert.Contains(Log, l => l.text.StartsWith("Successfully load data from"));
            // The saved lord, 2, is already selected before any card is clicked.
            Assert.Equal(2, GM.GetSelectedCharacter().m_id);
            Click("MainMenu/PanelRoleSelect/Card2");
            Click(Init + "Start");
            Click(Init + "Confirm/Yes");
            Click("MainMenu/PanelRoleSelected/Go");
            WaitForScene("Home");
            // Worked example: the player's HpMax after the restart equals the earlier value plus
            // the item's saved 50.
            Assert.Equal(hpMax + 50, PlayerController.Instance.Player.GetAttributeValue(CharacterAttributeName.HpMax));
        }

        [Fact]
        public void ChoosingALordAtHomeReplacesThePlayerAndTheCameraFollowsIt()
        {
            // Starts directly at home as lord 2.
            StartToHome(2);
            Assert.Equal("Player2", PlayerController.Instance.name);

            // The Lords button lives under MainMenu and can still be clicked while Home is loaded.
            Click("MainMenu/Lords");
            Click("MainMenu/PanelRoleSelect/Card1");
            Click(Init + "Start");
            Click(Init + "Confirm/Yes");
            Engine.Step(2);

            var player = PlayerController.Instance;
            Assert.Equal("Player1", player.name);
            // The old lord's PlayerController is gone, and only the new one remains.
            Assert.Single(Object.FindObjectsOfType<PlayerController>());
            // 30 frames of W lift the new player above y = 1, and the camera's y must match it, so
            // the camera follows the new player and not the removed one.
            Keyboard.current[Key.W].Set(true);
            Engine.Step(30);
            Keyboard.current[Key.W].Set(false);
            Engine.Step();
            var camera = SingletonMonoBehaviour<CinemachineCameraShaker>.Instance.transform.position;
            Assert.True(player.transform.position.y > 1);
            Assert.Equal(player.transform.position.y, camera.y, 3);
        }

        [Fact]
        public void HomePanelsOpenAndCloseAndTheLevelSelectLoadsALevel()
        {
            StartToHome();
            // The level select belongs to the Home scene's own hierarchy, not to GameManager's
            // canvas.
            const string Levels = "Home/LevelSelect/PanelLevelSelect";
            const string Shop = "GameManager/Canvas/Panels/PanelShop(Clone)";
            // The lord select waits behind its button.
            Assert.Equal(new[] { "MainMenu/Lords image: Art/UI/Button", "MainMenu/Lords/Label text: 领主" },
                UIHost.Screen().Where(l => l.StartsWith("MainMenu/")));

            // UIOpenPanel opens its panel by name, with UI input, and the same button closes it.
            Click("GameManager/Canvas/PanelGamePlay/Home/Shop");
            Assert.NotNull(UIHost.Find(Shop));
            // An open panel switches input away from game actions, and closing it switches input
            // back.
            Assert.False(GM.IsInputGameAction());
            Click("GameManager/Canvas/PanelGamePlay/Home/Shop");
            Assert.Null(UIHost.Find(Shop));
            Assert.True(GM.IsInputGameAction());
            Click("GameManager/Canvas/PanelGamePlay/Home/Shop");
            // Escape closes the shop just as its button does.
            Press(Key.Escape);
            Assert.Null(UIHost.Find(Shop));
            Click("MainMenu/Lords");
            Assert.True(Shows("MainMenu/PanelRoleSelect/Card1/Name text: 人类领主"));
            Press(Key.Escape);
            Assert.Null(UIHost.Find("MainMenu/PanelRoleSelect"));
            Assert.NotNull(UIHost.Find("MainMenu/Lords"));

            // The level select closes by its button or Escape, showing its opener again.
            Click("Home/LevelSelect/Open");
            Assert.NotNull(UIHost.Find(Levels));
            // The opener is hidden while its panel is open and shown again once the panel closes.
            Assert.Null(UIHost.Find("Home/LevelSelect/Open"));
            Click(Levels + "/Close");
            Assert.Null(UIHost.Find(Levels));
            Click("Home/LevelSelect/Open");
            Press(Key.Escape);
            Assert.Null(UIHost.Find(Levels));
            Assert.NotNull(UIHost.Find("Home/LevelSelect/Open"));

            var player = PlayerController.Instance;
            Click("Home/LevelSelect/Open");
            // The second entry loads L1-5 directly, keeps the same player object, and places it at
            // the spawn point left of the origin.
            Click(Levels + "/Level2");
            WaitForScene("L1-5");
            Assert.Same(player, PlayerController.Instance);
            Assert.True(player.transform.position.x < 0);
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }

        [Fact]
        public void QuitEndsTheEngineAsUnityDoesSoWhatHomeAddedIsSavedForTheNextStart()
        {
            StartToHome();
            // The GM panel's Equipment/Add gives the player the body equipment that must still be
            // on after the restart.
            Click("GameManager/Canvas/PanelGamePlay/GM");
            Click("GameManager/Canvas/PanelGM/Equipment/Add");
            Click("GameManager/Canvas/PanelGM/Close");

            // Running "quit" returns false and tears GameManager down, and the save is written on
            // that path.
            Assert.False(Host.Run("quit", TextWriter.Null));
            Assert.Null(UIHost.Find("GameManager"));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
            // A fresh start loads what the quit saved, so item 101 is equipped on the body again.
            StartToHome();
            Assert.Equal(101, PlayerController.Instance.Player.GetEquipItem(EquipPos.Body).EquipConfig.m_id);
        }
    }
}
