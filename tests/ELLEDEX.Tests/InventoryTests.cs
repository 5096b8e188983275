using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Xunit;
using static ELLEDEX.Tests.Flow;

namespace ELLEDEX.Tests
{
    /// <summary>The bag, the equipment and its panel, money and the shop.</summary>
    public class InventoryTests : EngineTest
    {
        static GameManager GM => GameManager.Instance;
        static Player Player => PlayerController.Instance.Player;
        static bool Shows(string line) => UIHost.Screen().Contains(line);

        static void Press(Key key)
        {
            Keyboard.current[key].Set(true);
            Engine.Step();
            Keyboard.current[key].Set(false);
            Engine.Step();
        }

        [Fact]
        public void TheLordsGearRollsItsAttributesAndADoubleClickInThePanelTakesItOff()
        {
            StartToHome(2);
            var body = Player.GetEquipItem(EquipPos.Body);
            Assert.Equal(101, body.m_config.m_id);
            long defense = body.m_attributes.GetAttributeValue(CharacterAttributeName.Defense);
            Assert.InRange(defense, 3, 7);
            Assert.Single(body.RandomAttributes.m_list);
            // The arm item is no weapon, and its slot takes it.
            Assert.Equal(102, Player.GetEquipItem(EquipPos.LeftArm).m_config.m_id);
            long hp = Player.GetAttributeValue(CharacterAttributeName.HpMax);
            long def = Player.GetAttributeValue(CharacterAttributeName.Defense);

            Press(Key.I);
            const string Panel = "GameManager/Canvas/Panels/PanelEquip(Clone)/";
            Assert.True(Shows(Panel + "Body/Icon image: Art/Item/Equip_101"));
            Assert.True(Shows(Panel + "LeftArm/Icon image: Art/Item/Equip_102"));
            Click(Panel + "Body");
            Assert.Contains(UIHost.Screen(), l => l.StartsWith(Panel + "Desc text: 轻便的星际护甲\\n生命上限 100\\n防御 " + defense));
            Click(Panel + "Body");

            Assert.Null(Player.GetEquipItem(EquipPos.Body));
            Assert.False(body.IsEquipped);
            Assert.Equal(hp - 100, Player.GetAttributeValue(CharacterAttributeName.HpMax));
            Assert.Equal(def - defense - body.RandomAttributes.GetAttributeValue(CharacterAttributeName.Defense), Player.GetAttributeValue(CharacterAttributeName.Defense));
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Panel + "Body/Icon"));
            Assert.True(Shows(Panel + "LeftArm/Icon image: Art/Item/Equip_102"));
        }
    }
}
