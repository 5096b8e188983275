/*
 * Tests that drive the running game through the Flow helpers: clicks on UI paths, frames advanced
 * with Engine.Step or StepUntil, and mouse presses over world points. HomeWithBuildings brings
 * each test to the home scene with lord 1, and Place puts a building through the real build tool
 * (AchievementTests uses it too). The tests then read the outcome from game state (GM's managers,
 * found objects, the log) and from what UIHost shows. The save test calls Engine.Reset partway
 * through, so that a second start reads the file the first one wrote.
 */
using System.Collections.Generic;
using CityBuilderCore;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static ELLEDEX.Tests.Flow;
using static ELLEDEX.UIGridSkillSelect;

namespace ELLEDEX.Tests
{
    /// <summary>The home city: its save and starting gold, the build tool and the buildings, the units and the barracks.</summary>
    public class CityTests : EngineTest
    {
        /// <summary>
        /// Tools and Units are built from this prefix, so if the home panel's path changes, only
        /// this constant needs to change.
        /// </summary>
        const string Home = "GameManager/Canvas/PanelGamePlay/Home/";
        const string Tools = Home + "BuildMask/Tools/";
        const string Units = Home + "Units/";
        /// <summary>
        /// This is read from MoneyManager on every access, so each assert sees the balance at that
        /// moment, not a copy.
        /// </summary>
        long Gold => GM.MoneyManager.GetMoney(MoneyType.Gold);
        static Player Player => PlayerController.Instance.Player;

        static Image Image(string path) => UIHost.Find(path).GetComponent<Image>();

        /// <summary>Lord 1 with both of its buildings picked, into the home scene.</summary>
        internal static void HomeWithBuildings()
        {
            StartToMainMenu();
            Click("MainMenu/PanelRoleSelect/Card1");
            // Both building cards are picked, so the build mask later offers tool 42 as well as
            // tool 41.
            Click("MainMenu/PanelRoleInit/Buildings/GridInitSkillSelect(Clone)");
            Click("MainMenu/PanelRoleInit/Buildings/GridInitSkillSelect(Clone)[1]");
            Click("MainMenu/PanelRoleInit/Start");
            Click("MainMenu/PanelRoleSelected/Go");
            WaitForScene("Home");
        }

        /// <summary>The toolbar's button for the building, then a left click at the place.</summary>
        internal static T Place<T>(int id, float x, float y) where T : Component
        {
            // The first click opens the build mask and the second picks the building's tool, so
            // that the mouse press below places it.
            Click(Home + "Build");
            Click(Tools + $"GridBuildingTool{id}(Clone)");
            // The world point (x, y, 0) is turned into screen space, because the mouse position is
            // set in screen pixels.
            Mouse.current.position.Set(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
            // The press and the release each get their own frame, so the tool sees a press and
            // then a release.
            Mouse.current.leftButton.Set(true);
            Engine.Step();
            Mouse.current.leftButton.Set(false);
            Engine.Step();
            // Single throws if no building of type T stands at exactly (x, y, 0), or if several
            // do, so placement has to land on the requested point; for example,
            // Place<Barracks>(41, 4, -3) must leave one Barracks at (4, -3, 0).
            return Object.FindObjectsOfType<T>().Single(b => b.transform.position == new Vector3(x, y, 0));
        }

        [Fact]
        public void TheFirstHomeGrantsTheStartingGoldAndTheBuildMaskSavesTheCityWhichTheNextStartRestores()
        {
            HomeWithBuildings();
            // This log line is written when no Home save exists, which marks the start as a first
            // one.
            Assert.Contains(Log, l => l.text == "没有找到存档Home");
            // The first home's balance equals the selected character's m_goldMoney.
            Assert.Equal(GM.GetSelectedCharacter().m_goldMoney, Gold);

            Place<Barracks>(41, 4, -3);
            Click(Home + "Build");
            // Done writes the city to CitySaves/Main.json under DataPath; the assert after it
            // checks for that file.
            Click(Home + "BuildMask/Done");
            Assert.True(File.Exists(Path.Combine(DataPath, "CitySaves", "Main.json")));

            Engine.Reset();
            // The log is cleared after the reset, so the missing-save check below cannot match the
            // line logged by the first start.
            Log.Clear();
            HomeWithBuildings();
            Assert.DoesNotContain(Log, l => l.text == "没有找到存档Home");
            // When a save is found, the starting gold is not granted again, so the balance reads
            // 0.
            Assert.Equal(0, Gold);
            // The saved barracks is placed again from its builder's prefab, and counts as a building.
            Assert.Equal(new Vector3(4, -3, 0), Object.FindObjectOfType<Barracks>().transform.position);
            // The count is 1, which is only the restored barracks.
            Assert.Equal(1, SingletonMonoBehaviour<UnitFactoryManager>.Instance.BuildingCount);

            // A second barracks offers the same ships, which stay on the HUD while one of the two stands.
            var second = Place<SceneBuilding>(41, 7, -3);
            second.TakeDamage(10000, second.transform.position, Vector2.zero);
            Engine.Step(2);
            // The destroyed building compares equal to null through the engine's object equality,
            // after two frames are stepped.
            Assert.True(second == null);
            // Ship 201 is still offered, because the restored barracks at (4, -3) still stands.
            Assert.True(Shows(Units + "GridPlayerUnity(Clone)/Icon image: Art/Item/Ship_201"));
        }

        [Fact]
        public void TheBuildToolPausesUntilABuildingIsPlacedWhichTakesDamageDiesWithLootAndLeavesTheCount()
        {
            HomeWithBuildings();
            var player = PlayerController.Instance;
            // The handlers capture the tool objects. Assert.Same below proves that the tool
            // enabled on selection is the same one that is disabled on placement.
            BaseTool enabled = null, disabled = null;
            GameEvent.OnBuildingToolEnable += t => enabled = t;
            GameEvent.OnBuildingToolDisable += t => disabled = t;
            Click(Home + "Build");
            Click(Tools + "GridBuildingTool41(Clone)");
            Assert.Equal(GM.GetConfAssetBuildingData(41).BuildingInfo, ((BuildingBuilder)enabled).BuildingInfo);
            // While the tool is active, time is frozen and game input is off; placing the building
            // restores both.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(player.m_isBuildingTool);
            Assert.False(GM.IsInputGameAction());

            var barracks = Place<UnitFactory>(41, 4, -3);
            Assert.Same(enabled, disabled);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(player.m_isBuildingTool);
            Assert.True(GM.IsInputGameAction());
            // Once building 41 is placed, its tool is gone from the toolbar, while tool 42
            // remains.
            Assert.Null(UIHost.Find(Tools + "GridBuildingTool41(Clone)"));
            Assert.NotNull(UIHost.Find(Tools + "GridBuildingTool42(Clone)"));

            // The turret's cannon needs tech level 1, which also adds the config's 800 hp to its 200.
            GM.TechManager.ConvertFromSaveData(new List<SaveSkillTypeData>
            {
                new SaveSkillTypeData { skillType = SkillType.Building, skills = { new SaveSkillLevel { skillId = 42, level = 1 } } },
            });
            // The tech level is set before this placement, so the turret spawns with its cannon
            // and with 200 + 800 = 1000 hp.
            var turret = Place<SceneBuilding>(42, -3, -3);
            Assert.Equal(2, SingletonMonoBehaviour<UnitFactoryManager>.Instance.BuildingCount);
            Assert.True(turret.transform.Find("Cannon").gameObject.activeSelf);
            // With both buildings placed, no entry under the toolbar path is shown any more.
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Tools));

            turret.TakeDamage(600, turret.transform.position, Vector2.zero);
            // 600 of the 1000 hp taken leaves 400, so the fill is 400 / 1000 = 0.4 (to three
            // decimals), and the sprite switches to the damaged one.
            Assert.Equal(0.4f, Image("Turret(Clone)/HealthBar/Fill").fillAmount, 3);
            Assert.Equal("Art/Building/Turret_1", turret.GetComponent<SpriteRenderer>().sprite.name);
            SingletonMonoBehaviour<UnitFactoryManager>.Instance.HealAll();
            Assert.Equal(1f, Image("Turret(Clone)/HealthBar/Fill").fillAmount);
            // The heal gives the tech hp back too.
            turret.TakeDamage(600, turret.transform.position, Vector2.zero);
            // With only 200 max hp, the 600 damage would have killed it; surviving proves the heal
            // restored the tech's 1000.
            Assert.False(turret.IsDead());

            // The remaining 400 hp is taken exactly, which kills the turret; one frame later it is
            // destroyed and has left one money pickup and the destroy effect.
            turret.TakeDamage(400, turret.transform.position, Vector2.zero);
            Engine.Step();
            Assert.True(turret == null);
            Assert.Single(Object.FindObjectsOfType<MoneyPickUp>());
            Assert.NotNull(GameObject.Find("DestroyFX(Clone)"));
            Assert.Equal(1, SingletonMonoBehaviour<UnitFactoryManager>.Instance.BuildingCount);

            // The barracks' portal sends what walks in on the player's layer to the other factory's portal.
            player.transform.position = barracks.transform.position;
            Engine.Step(3);
            Assert.Equal(new Vector3(-8, -7, 0), player.transform.position);
        }

        [Fact]
        public void ABoughtShipSpawnsBesideThePlayerWhenAMotherShipDocksItAndItsDeathFreesThePlace()
        {
            HomeWithBuildings();
            // Placing a barracks offers both ships on the HUD, with population capacity still 0.
            Place<UnitFactory>(41, 4, -3);
            Assert.True(Shows(Units + "GridPlayerUnity(Clone)/Icon image: Art/Item/Ship_201"));
            Assert.True(Shows(Units + "GridPlayerUnity(Clone)[1]/Icon image: Art/Item/Ship_202"));
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/Population/Capacity text: 0"));

            // No capacity yet: the purchase is refused and costs nothing.
            Click(Units + "GridPlayerUnity(Clone)[1]");
            Assert.Contains(Log, l => l.text == "Not Enough Population!");
            // 3000 is the starting balance, which is unchanged because the refusal charges
            // nothing.
            Assert.Equal(3000, Gold);

            // The shop's mother ship docks three.
            Click(Home + "Shop");
            // Clicking the shop button again closes the panel; capacity then reads 3, and the tech
            // balance reads 8000.
            Click("GameManager/Canvas/Panels/PanelShop(Clone)/Item0");
            Click(Home + "Shop");
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/Population/Capacity text: 3"));
            Assert.Equal(8000, GM.MoneyManager.GetMoney(MoneyType.Tech));
            // A ship card raises its ship's level, and the unit spawns at that level.
            PlayerController.Instance.AddExp(100);
            const string Card = "GameManager/Canvas/PanelSkillSelect/Card1";
            do UIHost.Find("GameManager/Canvas/PanelSkillSelect").transform.Find("Card1").GetComponent<UIGridSkillSelect>().Refresh(SkillType.ShipUpgrade);
            while (!Shows(Card + "/Name text: " + GM.GetConfAssetShip(202).Name));
            Click(Card);
            // The Population effect is added, and the max hp is read, before any ship spawns, so
            // the later +40 comes from units alone.
            Player.AddGameEffect(GM.GetGameEffect(GameEffectType.Population));
            long hp = Player.GetAttributeValue(CharacterAttributeName.HpMax);
            Click(Units + "GridPlayerUnity(Clone)[1]");
            // 3000 becomes 2850. The bought ship waits in the inventory with count 1 until it is
            // docked.
            Assert.Equal(2850, Gold);
            Assert.Equal(1, GM.InventoryManager.GetShip(202).m_count);

            // The test waits first for the population cooldown to show, then for the inventory
            // entry to clear, which happens when the ship spawns.
            StepUntil(() => Image("GameManager/Canvas/PanelGamePlay/Population/Cooldown").enabled);
            StepUntil(() => GM.InventoryManager.GetShip(202) == null);
            var ship = Object.FindObjectsOfType<EnemyBrain>().Single(b => b.m_confItemShip.m_id == 202);
            Assert.Equal("Ship_202_2(Clone)", ship.name);
            Assert.NotNull(ship.GetComponent<Brain>());
            // The ship appears 1.5 units from the player, compared to three decimals.
            Assert.Equal(1.5f, Vector3.Distance(ship.transform.position, PlayerController.Instance.transform.position), 3);
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/Population/Count text: 2"));
            // The Population effect counts each unit.
            Assert.Equal(hp + 40, Player.GetAttributeValue(CharacterAttributeName.HpMax));

            // Full after a frigate: the next purchase waits for a place.
            Click(Units + "GridPlayerUnity(Clone)");
            StepUntil(() => GM.UnitCount == 3);
            Click(Units + "GridPlayerUnity(Clone)");
            // The balance falls from 2850 to 2750 across the two frigate clicks.
            Assert.Equal(2750, Gold);
            ship.TakeDamage(1000, ship.transform.position, Vector2.zero);
            StepUntil(() => GM.UnitCount == 1);
            Assert.True(Shows("GameManager/Canvas/PanelGamePlay/Population/Count text: 1"));
            // At 50 gold, the frigate purchase below is refused with the money message, and no 201
            // enters the inventory.
            GM.MoneyManager.SetMoney(MoneyType.Gold, 50);
            Click(Units + "GridPlayerUnity(Clone)");
            Assert.Contains(Log, l => l.text == "Not Enough Money!");
            Assert.Null(GM.InventoryManager.GetShip(201));

            // The frigate left at home frees its place; the first level gives two, which spawn there.
            WalkUpInto("L1-1");
            // The waiting frigate is consumed in the level, and the count reaches two.
            StepUntil(() => GM.UnitCount == 2 && GM.InventoryManager.GetShip(201) == null);
            // Only bought ships carry m_confItemShip, so the count excludes the level's own
            // enemies.
            Assert.Equal(2, Object.FindObjectsOfType<EnemyBrain>().Count(b => b.m_confItemShip != null));
        }

        [Fact]
        public void ClickingTheBarracksOpensItsPanelWhichChargesQueuesAndTrainsUnitsAtItsSpawnPoint()
        {
            HomeWithBuildings();
            var barracks = Place<Barracks>(41, 4, -3);
            // Pressing over the barracks' screen point opens its panel; the mouse stays at this
            // point for the rest of the test.
            Mouse.current.position.Set(Camera.main.WorldToScreenPoint(barracks.transform.position));
            Mouse.current.leftButton.Set(true);
            Engine.Step();
            Mouse.current.leftButton.Set(false);
            Engine.Step();

            const string Panel = "GameManager/Canvas/Panels/PanelBuildUnit(Clone)/";
            Assert.True(Shows(Panel + "Name text: 士兵"));
            // The price of 50 matches the charge: two builds take 3000 down to 2900.
            Assert.True(Shows(Panel + "Price text: 50"));
            Click(Panel + "Build");
            Click(Panel + "Build");
            Assert.Equal(2900, Gold);
            Assert.True(Shows(Panel + "Queue text: 2"));
            // After 50 frames, the first soldier's training is roughly half done.
            Engine.Step(50);
            Assert.InRange(UIHost.Find(Panel + "Progress").GetComponent<Slider>().value, 0.4f, 0.6f);

            // Both queued soldiers finish, and each appears exactly at the barracks' spawn point.
            StepUntil(() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "Soldier(Clone)") == 2);
            Assert.All(Object.FindObjectsOfType<Transform>().Where(t => t.name == "Soldier(Clone)"),
                t => Assert.Equal(barracks.m_spawnPoint.position, t.position));

            // Without the price nothing is queued.
            GM.MoneyManager.SetMoney(MoneyType.Gold, 40);
            Click(Panel + "Build");
            Assert.Equal(40, Gold);
            // 40 is below the 50 price, so neither the balance nor the queue changes; the queue
            // being empty also shows that both earlier soldiers were trained.
            Assert.Empty(barracks.m_buildQueue);

            // Panels close in any order, each leaving the stack with its own entries: the shop opened
            // under the panel (clicked twice) closes by its button, and Escape then closes the panel.
            Click(Home + "Shop");
            // The two presses land at the mouse position left from the barracks click, so they hit
            // the barracks under the open shop.
            for (int i = 0; i < 2; i++)
            {
                Mouse.current.leftButton.Set(true);
                Engine.Step();
                Mouse.current.leftButton.Set(false);
                Engine.Step();
            }
            Click(Home + "Shop");
            Assert.NotNull(UIHost.Find(Panel + "Build"));
            // Escape closes the remaining barracks panel and gives input back to the game.
            Press(Key.Escape);
            Engine.Step();
            Assert.Null(UIHost.Find(Panel + "Build"));
            Assert.True(GM.IsInputGameAction());
        }
    }
}
