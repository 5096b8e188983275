using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static ELLEDEX.Tests.Flow;

namespace ELLEDEX.Tests
{
    /// <summary>The player in a level: control, vitals and death, experience and level-up, attributes.</summary>
    public class PlayerTests : EngineTest
    {
        const string Hud = "GameManager/Canvas/PanelGamePlay/";
        static Player Player => PlayerController.Instance.Player;
        static bool In(string state) => Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
        static long HpMax => Player.GetAttributeValue(CharacterAttributeName.HpMax);
        static Character[] Enemies => Object.FindObjectsOfType<Character>().Where(c => !(c is Player)).ToArray();
        static void Kill(Character enemy) => enemy.TakeDamage(1000, enemy.transform.position, Vector2.zero);

        static void Press(Key key)
        {
            Keyboard.current[key].Set(true);
            Engine.Step();
            Keyboard.current[key].Set(false);
        }

        [Fact]
        public void WWalksReleaseStopsAndSpaceRollsOncePerCooldown()
        {
            StartToLevel();
            var body = Player.transform;
            Assert.True(In("Idle"));
            var start = body.position;
            Keyboard.current[Key.W].Set(true);
            Engine.Step(25);
            Assert.True(In("Walk"));
            // MovementSpeed 5 for half a second.
            Assert.InRange(body.position.y - start.y, 2f, 2.6f);
            Keyboard.current[Key.W].Set(false);
            Engine.Step(2);
            Assert.True(In("Idle"));
            var stop = body.position;
            Engine.Step(10);
            Assert.Equal(stop, body.position);

            // The player faces the mouse; without move input a roll dashes that way at RollSpeed 12
            // for 0.35 s, then idles; a second press within its 1 s cooldown does nothing.
            Mouse.current.position.Set(Camera.main.WorldToScreenPoint(stop + Vector3.left * 3));
            Engine.Step();
            Assert.Equal(-1, body.localScale.x);
            Press(Key.Space);
            Assert.True(In("Roll"));
            StepUntil(() => In("Idle"), 30);
            Assert.InRange(stop.x - body.position.x, 3.8f, 4.6f);
            stop = body.position;
            Press(Key.Space);
            Assert.True(In("Idle"));
            Engine.Step(40);
            Press(Key.Space);
            Assert.True(In("Roll"));
        }

        [Fact]
        public void HitsShieldGodModeAndRegenAndDeathGoesHomeWhereThePlayerRevives()
        {
            StartToLevel();
            foreach (var enemy in Enemies) enemy.gameObject.SetActive(false);
            var controller = PlayerController.Instance;
            var fill = UIHost.Find(Hud + "HpBar/Fill").GetComponent<Image>();
            // A melee enemy's hit; a second at once meets the invincibility that follows a hit.
            controller.TakeDamage(100);
            Assert.Equal((400, 0.8f), (GameSetup.Hp(Player), fill.fillAmount));
            controller.TakeDamage(100);
            Engine.Step(51);
            Player.IsGodMod = true;
            controller.TakeDamage(100);
            Player.IsGodMod = false;
            Assert.Equal(400, GameSetup.Hp(Player));

            // Mana comes back ManaRegenRate 5 a second.
            Assert.True(Player.SubMP(50));
            StepUntil(() => GameSetup.Mp(Player) == 55, 51);
            Engine.Step(40);
            Assert.Equal(55, GameSetup.Mp(Player));
            // The guard core's mana threshold: mana spent down to 20 sets off its spark.
            Player.AddAttributeWeapon(GameManager.Instance.GetConfAssetAttributeWeapon(802));
            Assert.True(Player.SubMP(35));
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Spark(Clone)");

            // The shield takes 10 mana a point of damage; what mana cannot pay breaks it and reaches HP.
            Player.TriggerMagicShield();
            controller.TakeDamage(1);
            Assert.Equal((400, 10), (GameSetup.Hp(Player), GameSetup.Mp(Player)));
            controller.TakeDamage(10);
            Assert.Equal((391, 0), (GameSetup.Hp(Player), GameSetup.Mp(Player)));
            Engine.Step();
            Assert.Null(Player.transform.Find("MagicShield(Clone)"));

            int deaths = 0;
            System.Action onDead = () => deaths++;
            GameEvent.OnPlayerDead += onDead;
            Engine.Step(51);
            controller.TakeDamage(1000);
            GameEvent.OnPlayerDead -= onDead;
            Assert.Equal((1, 0f), (deaths, fill.fillAmount));
            Assert.True(In("Defeated"));
            Assert.Equal("Audio/PlayerDeath", SoundTests.Source("m_sfxPlayer").lastPlayedClip.name);
            Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("PlayerDeath"));
            var at = Player.transform.position;
            Keyboard.current[Key.W].Set(true);
            Engine.Step(20);
            Keyboard.current[Key.W].Set(false);
            Assert.Equal(at, Player.transform.position);

            // When the defeat animation ends the player goes home, alive and whole.
            WaitForScene("Home");
            Assert.Same(controller, PlayerController.Instance);
            Assert.False(Player.IsDead());
            Assert.Equal(1f, fill.fillAmount);
            Assert.True(In("Idle"));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }

        const string Cards = "GameManager/Canvas/PanelSkillSelect/";

        [Fact]
        public void ThreeKillsReachLevelTwoWhoseCardsStopTimeUntilOneIsClicked()
        {
            StartToLevel();
            Assert.True(Shows(Hud + "Level text: 1"));
            var enemies = Enemies;
            Kill(enemies[0]);
            Kill(enemies[1]);
            Assert.Equal((1, 2L), (Player.Level, Player.Exp));
            Random.InitState(1);
            Kill(enemies[2]);
            Assert.Equal((2, 0L), (Player.Level, Player.Exp));
            Assert.True(Shows(Hud + "Level text: 2"));
            // The level row's HpMax bonus counts at once.
            Assert.Equal(550, HpMax);

            Assert.Equal(0f, Time.timeScale);
            var card = UIHost.Screen().First(l => l.StartsWith(Cards) && l.Contains("/Name text: "));
            Click(card.Substring(0, card.IndexOf("/Name")));
            Assert.Null(UIHost.Find(Cards));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Shows(Hud + "Level text: 2"));
        }

        [Fact]
        public void AttributesSumTheLordLevelGameEffectAndEquipmentAndTheChosenEffectIsListed()
        {
            StartToLevel();
            Assert.Equal(500, HpMax);
            PlayerController.Instance.AddExp(100);
            // Whatever type the first card drew, it is made to offer a game effect, until it draws this lord's.
            var card = UIHost.Find(Cards).transform.Find("Card1").GetComponent<UIGridSkillSelect>();
            do card.Refresh(UIGridSkillSelect.SkillType.GameEffect);
            while (!Shows(Cards + "Card1/Name text: 身经百战"));
            Click(Cards + "Card1");
            // Lord 500, level two 50, the effect 10 a level.
            Assert.Equal(570, HpMax);
            var grid = Hud + "GameEffects/GridPlayerGameEffect(Clone)";
            Assert.True(UIHost.Hover(grid));
            Assert.Equal("每级生命上限+10", bl_ToolTip.Instance.Text);
            UIHost.Leave(grid);
            Assert.False(bl_ToolTip.Instance.IsShow);

            // Equipment counts while it is worn.
            Player.AddAndEquip(GameManager.Instance.GetEquipConfig(101));
            Assert.Equal(670, HpMax);
            Assert.True(Player.UnequipItem(EquipPos.Body));
            Assert.Equal(570, HpMax);
        }

    }
}
