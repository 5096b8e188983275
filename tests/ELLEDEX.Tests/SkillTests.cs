/*
 * Covers active skills on the HUD bar, passive picks from the level-up card, and tech upgrades in
 * the main menu's tech panel, then tests two skill configs directly. Flow tests drive the UI by
 * path and read the screen lines, while Character's private m_mp is read and written through
 * reflection to check mana costs and to leave the player short of mana. Tech levels are set either
 * through the panel, which charges at an animation event some frames after the click, or directly
 * through TechManager.ConvertFromSaveData. Engine.Reset followed by a new start checks what the
 * save keeps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ELLEDEX.Skill;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using UnityEngine.InputSystem;
using Xunit;
using static ELLEDEX.Tests.Flow;
using static ELLEDEX.UIGridSkillSelect;

namespace ELLEDEX.Tests
{
    public class SkillTests : EngineTest
    {
        /// <summary>
        /// Path of the first slot on the active-skill bar; "[n]" addresses the later slots.
        /// </summary>
        const string Bar = "GameManager/Canvas/PanelGamePlay/ActiveSkills/GridPlayerActiveSkill(Clone)";
        const string Tech = "MainMenu/PanelTech/";

        /// <summary>
        /// Reads mana from Character's private m_mp field through reflection.
        /// </summary>
        static long Mp(Character c) => (long)typeof(Character).GetField("m_mp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
        /// <summary>
        /// Counts live objects with exactly this name, for example the copies of a cast skill.
        /// </summary>
        static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

        [Fact]
        public void TheBarCastsTheChosenSkillsOnceAndTheShrinesSkillWithManaAndCooldownWhileItStands()
        {
            StartToMainMenu();
            Click("MainMenu/PanelRoleSelect/Card2");
            Click("MainMenu/PanelRoleInit/ActiveSkills/GridInitSkillSelect(Clone)");
            Click("MainMenu/PanelRoleInit/ActiveSkills/GridInitSkillSelect(Clone)[1]");
            // The two picks fill this lord's cap, so Start proceeds without a confirmation dialog.
            Click("MainMenu/PanelRoleInit/Start");
            Click("MainMenu/PanelRoleSelected/Go");
            WaitForScene("Home");
            var player = PlayerController.Instance.Player;

            // The two chosen skills, then the one the standing shrine grants.
            Assert.True(Shows(Bar + "/Icon image: Art/Skill/Skill_501"));
            Assert.True(Shows(Bar + "[1]/Icon image: Art/Skill/Skill_502"));
            Assert.True(Shows(Bar + "[2]/Icon image: Art/Skill/Skill_503"));
            // Number is the slot's hotkey: after skill 501 is used up, the shrine's skill moves to
            // the second slot and shows 2.
            Assert.True(Shows(Bar + "[2]/Number text: 3"));
            UIHost.Hover(Bar + "[2]");
            Assert.Equal("圣坛站立时，消耗法力在圣坛召唤力场", bl_ToolTip.Instance.Text);
            UIHost.Leave(Bar + "[2]");

            // A chosen skill is cast once, at the tech level's prefab, following the player.
            GM.TechManager.ConvertFromSaveData(new List<SaveSkillTypeData>
            {
                new SaveSkillTypeData { skillType = SkillType.ActiveSkill, skills = { new SaveSkillLevel { skillId = 501, level = 1 }, new SaveSkillLevel { skillId = 503, level = 1 } } },
            });
            // Digit1 casts the first slot. The skill at tech level 1 uses the prefab Skill_501_1,
            // leaves mana at 100, and is removed from the bar after one use.
            Press(Key.Digit1);
            Assert.Same(player.transform, GameObject.Find("Skill_501_1(Clone)").transform.parent);
            Assert.Equal(100, Mp(player));
            Assert.True(Shows(Bar + "/Icon image: Art/Skill/Skill_502"));
            Assert.True(Shows(Bar + "[1]/Number text: 2"));

            // The shrine's skill spends its tech level's mana at the shrine, then sweeps through
            // that level's cooldown.
            Click(Bar + "[1]");
            // At tech level 1 the shrine's skill costs 20 mana (100 → 80) and appears at (-5, 2,
            // 0).
            Assert.Equal(80, Mp(player));
            Assert.Equal(new Vector3(-5, 2, 0), GameObject.Find("Skill_503(Clone)").transform.position);
            // After 125 frames the cooldown overlay shows a fill of 0.5.
            Engine.Step(125);
            Assert.True(Shows(Bar + "[1]/Cooldown image: Art/UI/Cooldown fill 0.5"));
            // A cast during the cooldown spawns no second copy.
            Press(Key.Digit2);
            Assert.Equal(1, Count("Skill_503(Clone)"));
            // 135 more frames finish the cooldown, and its overlay disappears.
            Engine.Step(135);
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Bar + "[1]/Cooldown"));
            // Mana set to 19, below the cost of 20, refuses the cast and leaves mana unchanged.
            typeof(Character).GetField("m_mp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, 19L);
            Press(Key.Digit2);
            Assert.Equal(1, Count("Skill_503(Clone)"));
            Assert.Equal(19, Mp(player));

            // The heal-all goes through the home's building registry.
            Press(Key.Digit1);
            // Casting 502 removes it from the bar as well, leaving the shrine's skill in the first
            // slot.
            Assert.True(Shows(Bar + "/Icon image: Art/Skill/Skill_503"));

            // Leaving home takes the shrine down, and its skill with it.
            WalkUpInto("L1-1");
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Bar));
            Assert.DoesNotContain(Log, l => l.type == LogType.Exception);
        }

        [Fact]
        public void AChosenPassiveRaisesTheAttributesShowsInThePanelAndGoesWithTheRun()
        {
            StartToLevel();
            var player = PlayerController.Instance.Player;
            long attack = player.GetAttributeValue(CharacterAttributeName.AttackPower);
            const string Card = "GameManager/Canvas/PanelSkillSelect/Card1";
            const string Grid = "GameManager/Canvas/PanelGamePlay/PassiveSkills/GridPlayerPassiveSkill(Clone)";

            // The level-up card offers a passive, drawn from the two configs.
            PlayerController.Instance.AddExp(100);
            // A fixed seed makes the passive draw repeatable, so the card shows the same skill on
            // every run.
            Random.InitState(3);
            // The card may be hidden when its own draw had nothing to offer; it is found either way.
            UIHost.Find("GameManager/Canvas/PanelSkillSelect").transform.Find("Card1").GetComponent<UIGridSkillSelect>().Refresh(SkillType.PassiveSkill);
            Assert.True(Shows(Card + "/Name text: 锋锐"));
            Click(Card);

            // Level 1 of skill 601 adds 5 to attack power.
            Assert.Equal(attack + 5, player.GetAttributeValue(CharacterAttributeName.AttackPower));
            Assert.True(Shows(Grid + "/Icon image: Art/Skill/Skill_601"));
            Assert.True(Shows(Grid + "/Level text: 1"));
            UIHost.Hover(Grid);
            Assert.Equal("每级攻击力+5", bl_ToolTip.Instance.Text);
            UIHost.Leave(Grid);
            // Leaving the slot hides the tooltip as well as changing its text.
            Assert.False(bl_ToolTip.Instance.IsShow);

            SingletonMonoBehaviour<LevelManager>.Instance.AddScore(1);
            WalkRightInto("L1-5");
            SingletonMonoBehaviour<LevelManager>.Instance.AddScore(1);
            // Back Home, the run's passives are cleared, attack returns to its base value, and the
            // passive grid empties.
            WalkRightInto("Home");
            Assert.Empty(GM.m_passiveSkillManager.Data);
            Assert.Equal(attack, player.GetAttributeValue(CharacterAttributeName.AttackPower));
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Grid));
        }

        [Fact]
        public void ATechUpgradeChargesAtTheAnimationsEventAndItsLevelStaysAcrossStarts()
        {
            StartToMainMenu();
            Click("MainMenu/PanelRoleSelect/Tech");
            var ship = GM.GetConfAssetShip(201);
            var raised = new List<(SkillType, int, int)>();
            // Each upgrade event is collected as (type, id, new level).
            GameEvent.OnTechUpgrade += (type, id, level) => raised.Add((type, id, level));

            // At tech level 0 the ship's tech bonus adds no HpMax.
            Assert.Equal(0, new EffectTechShip(ship).GetAttribute(CharacterAttributeName.HpMax));
            UIHost.Hover(Tech + "Ship201");
            Assert.True(Shows(Tech + "Tip/Current/Level text: 0"));
            Assert.True(Shows(Tech + "Tip/Next/Hp text: 20"));
            Assert.True(Shows(Tech + "Tip/Next/Cost text: 100"));
            Click(Tech + "Ship201");
            // The click does not charge yet: Tech stays at 10000 while the panel plays TecPanel2.
            Assert.Equal(10000, GM.MoneyManager.GetMoney(MoneyType.Tech));
            Assert.True(SingletonMonoBehaviour<PanelTech>.Instance.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("TecPanel2"));
            // 30 frames reach the animation event, which charges 100, raises the level and raises
            // the event exactly once.
            Engine.Step(30);

            Assert.Equal(9900, GM.MoneyManager.GetMoney(MoneyType.Tech));
            Assert.Equal(new[] { (SkillType.ShipUpgrade, 201, 1) }, raised);
            Assert.True(Shows(Tech + "Ship201/Level text: 1"));
            Assert.True(Shows(Tech + "Tip/Current/Attack text: 3"));
            // The next level costs 200.
            Assert.True(Shows(Tech + "Tip/Next/Cost text: 200"));
            // The unit's tech bonus follows the tech level.
            Assert.Equal(20, new EffectTechShip(ship).GetAttribute(CharacterAttributeName.HpMax));

            // The main menu keeps no save; the home scene writes it.
            Click(Tech + "Close");
            Click("MainMenu/PanelRoleSelect/Card1");
            Click("MainMenu/PanelRoleInit/Start");
            Click("MainMenu/PanelRoleInit/Confirm/Yes");
            Click("MainMenu/PanelRoleSelected/Go");
            WaitForScene("Home");
            // Home has written the save by now, so the restart must show tech level 1 and 9900
            // Tech.
            Engine.Reset();
            StartToMainMenu();
            Assert.Equal(1, GM.TechManager.GetLevel(ship));
            Assert.Equal(9900, GM.MoneyManager.GetMoney(MoneyType.Tech));
        }

        [Fact]
        public void ATechUpgradeIsRefusedPastItsLastLevelOrWithoutTheTechMoney()
        {
            StartToMainMenu();
            Click("MainMenu/PanelRoleSelect/Tech");
            var panel = SingletonMonoBehaviour<PanelTech>.Instance;
            // Counters for how often each refusal event fires.
            int maxLevel = 0, needTech = 0;
            panel.OnMaxLevel.AddListener(() => maxLevel++);
            panel.OnNeedTech.AddListener(() => needTech++);

            // Skill 501 has two tech levels: 200, then 400.
            for (int i = 0; i < 3; i++)
            {
                Click(Tech + "Skill501");
                Engine.Step(30);
            }
            Assert.Equal(2, GM.TechManager.GetLevel(SkillType.ActiveSkill, 501));
            Assert.Equal(1, maxLevel);
            Assert.Equal(9400, GM.MoneyManager.GetMoney(MoneyType.Tech));

            // 99 Tech is not enough for Building41's first level, so OnNeedTech fires once and the
            // level and money stay unchanged.
            GM.MoneyManager.SetMoney(MoneyType.Tech, 99);
            Click(Tech + "Building41");
            Engine.Step(30);
            Assert.Equal(1, needTech);
            Assert.Equal(0, GM.TechManager.GetLevel(GM.GetConfAssetBuildingData(41)));
            Assert.Equal(99, GM.MoneyManager.GetMoney(MoneyType.Tech));
        }

        /// <summary>
        /// Builds a passive config with the given id and one attribute's value per level.
        /// </summary>
        static ConfAssetAddAttribute Passive(int id, CharacterAttributeName name, long perLevel)
        {
            var conf = ScriptableObject.CreateInstance<ConfAssetAddAttribute>();
            conf.m_id = id;
            conf.m_attributes.SetAttributeValue(name, perLevel);
            return conf;
        }

        [Fact]
        public void TakingAPassiveAgainRaisesItsLevelAndAttributesSumPerLevel()
        {
            var blade = Passive(1, CharacterAttributeName.AttackPower, 5);
            var edge = Passive(2, CharacterAttributeName.AttackPower, 7);
            var skills = new PassiveSkillManager();
            skills.Add(blade);
            skills.Add(edge);
            // Taking blade again raises its level instead of adding a second entry.
            skills.Add(blade);
            // A null config is ignored.
            skills.Add(null);

            // Data is looked up by skill id here: Data[1] is blade, now at level 2.
            Assert.Equal(2, skills.Data[1].m_level);
            // Worked example: 5 per level × 2 levels + 7 × 1 level = 17.
            Assert.Equal(5 * 2 + 7, skills.GetAttributeValue(CharacterAttributeName.AttackPower));
            // An attribute that no passive sets sums to 0.
            Assert.Equal(0, skills.GetAttributeValue(CharacterAttributeName.Defense));
        }

        [Fact]
        public void CastingAtAPositionHealsEveryBuilding()
        {
            // The cast needs a UnitFactoryManager to exist in order to reach the buildings.
            new GameObject("Factories").AddComponent<UnitFactoryManager>();
            var walls = new[] { "Wall", "Tower" }.Select(name => GameSetup.Inactive<SceneBuilding>(name).Set("m_maxHp", 100L).Live()).ToArray();
            // Each building drops from 100 to 30 HP.
            foreach (var wall in walls) wall.TakeDamage(70, Vector3.zero, Vector2.zero);

            // The cast point is far from both buildings, so reaching them does not depend on
            // distance.
            ScriptableObject.CreateInstance<ConfAssetHealAllBuildings>().Cast(new Vector3(9, 9, 0));

            foreach (var wall in walls)
            {
                // Another 70 damage would kill a building at 30 HP, so surviving it shows that
                // each one was healed.
                wall.TakeDamage(70, Vector3.zero, Vector2.zero);
                Assert.False(wall.IsDead());
            }
        }
    }
}
