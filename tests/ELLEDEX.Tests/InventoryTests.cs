using System.Collections.Generic;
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
        static Player Player => PlayerController.Instance.Player;

        [Fact]
        public void TheLordsGearRollsItsAttributesAndADoubleClickInThePanelTakesItOff()
        {
            StartToHome(2);
            var body = Player.GetEquipItem(EquipPos.Body);
            Assert.Equal(101, body.m_config.m_id);
            long defense = body.m_attributes.GetAttributeValue(CharacterAttributeName.Defense);
            // The body's base defense is rolled between 3 and 7.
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
            // The second click on the same slot is the double click that takes the item off.
            Click(Panel + "Body");

            Assert.Null(Player.GetEquipItem(EquipPos.Body));
            Assert.False(body.IsEquipped);
            // The body item gives 100 max hp.
            Assert.Equal(hp - 100, Player.GetAttributeValue(CharacterAttributeName.HpMax));
            // Taking it off removes both the rolled base defense and any defense among its random
            // attributes.
            Assert.Equal(def - defense - body.RandomAttributes.GetAttributeValue(CharacterAttributeName.Defense), Player.GetAttributeValue(CharacterAttributeName.Defense));
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Panel + "Body/Icon"));
            Assert.True(Shows(Panel + "LeftArm/Icon image: Art/Item/Equip_102"));
        }
        [Fact]
        public void TheBagTakesEachKindUpToThirtyTwoAndTheHudShowsItsShipsAndMotherShips()
        {
            StartToHome();
            var bag = GM.InventoryManager;
            int worn = bag.Items.Count;
            Assert.IsType<EquipItem>(bag.AddItem(GM.GetEquipConfig(102)));
            bag.AddItem(GM.m_confTechMaterial[0]);
            bag.AddItem(GM.m_confTechMaterial[0]);
            bag.AddItem(GM.m_confTechMaterial[1]);
            // Two adds of the same material stack into one entry of count 2.
            Assert.Equal(2, bag.FindItemByID(911, ItemType.TechMaterial).m_count);
            // A recipe takes a held unit for each entry: one unit does not pay for the same material twice.
            var twice = new List<ConfAssetItemTechMaterial> { GM.m_confTechMaterial[1], GM.m_confTechMaterial[1] };
            // Refused as a whole: the count below shows the one held unit was not spent either.
            Assert.False(bag.RemoveTechMaterial(twice));
            Assert.Equal(1, bag.FindItemByID(GM.m_confTechMaterial[1].m_id, ItemType.TechMaterial).m_count);
            ConfAssetBuildingData unlocked = null;
            GameEvent.OnUnLockBuilding += b => unlocked = b;
            Assert.IsType<ItemBuilding>(bag.AddItem(GM.GetConfAssetBuildingData(42)));
            Assert.Equal(42, unlocked.m_id);
            // A building item unlocks the building and stays out of the bag.
            Assert.Null(bag.FindItemByID(42, ItemType.Building));
            long gold = GM.MoneyManager.GetMoney(MoneyType.Gold);
            Assert.Null(bag.AddItem(AssetData.Load<ConfAssetItem>("Config/Item/ConfAssetItemCoin_901")));
            // Coin 901 adds between 10 and 19 gold.
            Assert.InRange(GM.MoneyManager.GetMoney(MoneyType.Gold) - gold, 10, 19);
            // Scene and attribute weapons go to the player, not the bag.
            Assert.IsType<SceneWeaponItem>(bag.AddItem(GM.GetConfAssetSceneWeapon(601)));
            Assert.IsType<AttributeWeaponItem>(bag.AddItem(GM.GetConfAssetAttributeWeapon(801)));
            Assert.Single(Player.GetSceneWeaponHolders());
            Assert.Single(Player.GetAttributeWeaponHolders());
            // 3 = the equip item plus one entry per material kind; the building, the coin and the
            // weapons add none.
            Assert.Equal(worn + 3, bag.Items.Count);

            const string Hud = "GameManager/Canvas/PanelGamePlay/";
            bag.AddItem(GM.GetConfAssetShip(201));
            bag.AddItem(GM.GetConfAssetShip(201));
            bag.AddItem(GM.GetConfAssetShip(202));
            Assert.True(Shows(Hud + "Ships/Ship1/Icon image: Art/Item/Ship_201"));
            Assert.True(Shows(Hud + "Ships/Ship1/Count text: 2"));
            Assert.True(Shows(Hud + "Ships/Ship2/Count text: 1"));
            // Mother ships are held once each.
            bag.AddItem(GM.GetConfAssetMotherShip(301));
            bag.AddItem(GM.GetConfAssetMotherShip(301));
            bag.AddItem(GM.GetConfAssetMotherShip(302));
            // The second 301 is dropped, so each id appears once.
            Assert.Equal(new[] { 301, 302 }, bag.MatherShip.Select(m => m.m_id));
            Assert.True(Shows(Hud + "MotherShips/MotherShip1/Icon image: Art/Item/MotherShip_301"));
            Assert.True(Shows(Hud + "MotherShips/MotherShip2/Icon image: Art/Item/MotherShip_302"));

            while (!bag.IsFull()) bag.AddItem(GM.GetEquipConfig(101));
            // The bag takes 32 entries beyond those counted before the test's adds.
            Assert.Equal(worn + 32, bag.Items.Count);
            // A full bag refuses the item, logs it and keeps its count.
            Assert.False(bag.AddItem(new EquipItem(GM.GetEquipConfig(101))));
            Assert.Contains((LogType.Log, "Inventory is full!"), Log);
            Assert.Equal(worn + 32, bag.Items.Count);
        }
        static void StandOn(string path)
        {
            Player.transform.position = GameObject.Find(path).transform.position;
            Engine.Step(2);
        }

        [Fact]
        public void ACrateBreaksAfterItsStagesIntoItsLootWhichTheTouchAppliesAndPickupsFillTheBag()
        {
            StartToLevel();
            var crate = GameObject.Find("Loot/Crate").GetComponent<SceneCrate>();
            var sprite = crate.GetComponent<SpriteRenderer>();
            crate.TakeDamage(50, crate.transform.position, Vector2.left);
            // Each hit of 50 moves the crate a stage on; the third, reaching 150, breaks it.
            Assert.Equal("Art/Scene/Crate_1", sprite.sprite.name);
            crate.TakeDamage(50, crate.transform.position, Vector2.left);
            Assert.Equal("Art/Scene/Crate_2", sprite.sprite.name);
            Assert.False(crate.IsDead());
            crate.TakeDamage(50, crate.transform.position, Vector2.left);
            Engine.Step();
            Assert.Null(GameObject.Find("Loot/Crate"));
            // Every setting at 100 dropped once, the one at 0 never.
            string[] drops = { "HP", "MP", "Coin", "Shield", "WeaponPower" };
            Assert.All(drops, d => Assert.NotNull(GameObject.Find(d + "(Clone)")));
            Assert.Single(Object.FindObjectsOfType<HPPickUp>());

            // The damage and the spent mana make room for the pickups' gains to show in full.
            Player.TakeDamage(300, Player.transform.position, Vector2.left);
            Assert.True(Player.SubMP(50));
            long hp = GameSetup.Hp(Player), mp = GameSetup.Mp(Player), gold = GM.MoneyManager.GetMoney(MoneyType.Gold);
            Player.transform.position = new Vector3(-6, -6, 0);
            Engine.Step(2);
            Assert.All(drops, d => Assert.Null(GameObject.Find(d + "(Clone)")));
            // The pickups give 100 hp, 30 mana and 10 gold.
            Assert.Equal(hp + 100, GameSetup.Hp(Player));
            Assert.Equal(mp + 30, GameSetup.Mp(Player));
            Assert.Equal(gold + 10, GM.MoneyManager.GetMoney(MoneyType.Gold));
            // The shield pickup raised the magic shield: a hit, once the last one's invincibility is over, costs mana.
            Assert.NotNull(Player.transform.Find("MagicShield(Clone)"));
            // Waits out the invincibility left by the earlier hit.
            Engine.Step(51);
            hp = GameSetup.Hp(Player);
            mp = GameSetup.Mp(Player);
            Player.TakeDamage(1, Player.transform.position, Vector2.left);
            // Hp is untouched and the shield takes 10 mana.
            Assert.Equal((hp, mp - 10), (GameSetup.Hp(Player), GameSetup.Mp(Player)));

            var bag = GM.InventoryManager;
            int held = bag.Items.Count;
            Assert.True(Shows("Loot/Equip_101/Name text: 星际护甲"));
            StandOn("Loot/Equip_101");
            StandOn("Loot/EquipWeapon_702");
            StandOn("Loot/TechMaterial_911");
            // The bag keeps the pickups in the order they were stood on.
            Assert.Equal(new[] { 101, 702, 911 }, bag.Items.Skip(held).Select(i => i.m_config.m_id));
            Assert.IsType<EquipWeaponItem>(bag.Items[held + 1]);

            hp = GameSetup.Hp(Player);
            StandOn("Loot/HealZone");
            Engine.Step(10);
            Assert.True(GameSetup.Hp(Player) > hp);
        }
        [Fact]
        public void MoneyIsAddedSpentRefusedAndClearedAndTheHudShowsItWithTheBuildCostInRed()
        {
            CityTests.HomeWithBuildings();
            var money = GM.MoneyManager;
            const string Hud = "GameManager/Canvas/PanelGamePlay/Money/";
            money.AddMoney(MoneyType.Gold, 200);
            long gold = money.GetMoney(MoneyType.Gold);
            Assert.True(Shows(Hud + "Gold text: " + gold));
            Assert.True(Shows(Hud + "Tech text: 10000"));

            Click("GameManager/Canvas/PanelGamePlay/Home/Build");
            Click("GameManager/Canvas/PanelGamePlay/Home/BuildMask/Tools/GridBuildingTool41(Clone)");
            // The picked tool's cost shows in red beside the gold.
            Assert.True(Shows(Hud + $"Gold text: {gold}<color=red>-300</color>"));
            Assert.True(Shows(Hud + "Tech text: 10000"));
            CityTests.Place<SceneBuilding>(42, 4, -3);
            Assert.True(Shows(Hud + "Gold text: " + gold));

            // More than is held, or a kind that is not held, is refused.
            Assert.False(money.SubMoney(MoneyType.Gold, gold + 1));
            Assert.False(money.SubMoney(MoneyType.Wheat, 1));
            Assert.True(money.SubMoney(MoneyType.Gold, 150));
            Assert.Equal(gold - 150, money.GetMoney(MoneyType.Gold));
            Assert.True(Shows(Hud + "Gold text: " + (gold - 150)));
            // A coin item adds a random amount within its range, and is no bag item.
            GM.InventoryManager.AddItem(AssetData.Load<ConfAssetItem>("Config/Item/ConfAssetItemCoin_902"));
            // 10000 plus coin 902's 50 to 99.
            Assert.InRange(money.GetMoney(MoneyType.Tech), 10050, 10099);
            Assert.True(Shows(Hud + "Tech text: " + money.GetMoney(MoneyType.Tech)));

            // Clear keeps the Tech money, ClearAll drops it too.
            money.Clear();
            Assert.True(Shows(Hud + "Gold text: 0"));
            Assert.True(money.GetMoney(MoneyType.Tech) > 10000);
            money.ClearAll();
            Assert.True(Shows(Hud + "Tech text: 0"));
            // After ClearAll even an amount of 0 is refused for Tech.
            Assert.False(money.IsEnoughMoney(MoneyType.Tech, 0));
        }
        [Fact]
        public void TheShopLaysOutItsStockWithPricesSkipsOwnedEquipmentAndSellsTheSelectedItem()
        {
            // The second lord wears both equip configs, so the equip pool has nothing to offer.
            StartToHome(2);
            Click("GameManager/Canvas/PanelGamePlay/Home/Shop");
            const string Shop = "GameManager/Canvas/Panels/PanelShop(Clone)/";
            Assert.True(Shows(Shop + "Item0/Icon image: Art/Item/MotherShip_302"));
            Assert.True(Shows(Shop + "Item0/Price/Icon image: Art/Money/Tech"));
            Assert.True(Shows(Shop + "Item0/Price/Value text: 2000"));
            Assert.True(Shows(Shop + "Item2/Icon image: Art/Item/Ship_202"));
            Assert.True(Shows(Shop + "Item2/Price/Value text: 150"));
            Assert.True(Shows(Shop + "Item3/Icon image: Art/Item/Coin_901"));
            Assert.True(Shows(Shop + "Item5/Icon image: Art/Item/TechMaterial_911"));
            Assert.Contains(UIHost.Screen(), l => l.StartsWith(Shop + "Item6/Icon image: Art/Weapon/Weapon_80"));
            // There is no Item7, so the click on it below selects nothing.
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Shop + "Item7/"));

            var money = GM.MoneyManager;
            long gold = money.GetMoney(MoneyType.Gold), tech = money.GetMoney(MoneyType.Tech);
            var selected = new System.Collections.Generic.List<int>();
            GameEvent.OnItemShopSelected += selected.Add;
            Click(Shop + "Item7");
            Click(Shop + "Item2");
            Assert.Equal(new[] { 2 }, selected);
            // The selected item is paid with its price and goes to the bag.
            Assert.Equal(gold -= 150, money.GetMoney(MoneyType.Gold));
            Assert.Equal(1, GM.InventoryManager.GetShip(202).m_count);
            // The attribute weapon is paid with its price too.
            long price = long.Parse(UIHost.Screen().Single(l => l.StartsWith(Shop + "Item6/Price/Value text: ")).Split(": ")[1]);
            // The attribute weapon's price is rolled between 200 and 250.
            Assert.InRange(price, 200, 250);
            Click(Shop + "Item6");
            Assert.Equal(gold -= price, money.GetMoney(MoneyType.Gold));
            // A coin costs Tech and adds its gold.
            Click(Shop + "Item3");
            Assert.Equal(tech - 15, money.GetMoney(MoneyType.Tech));
            Assert.InRange(money.GetMoney(MoneyType.Gold) - gold, 10, 19);
            // A mother ship docks once and is paid once.
            Click(Shop + "Item0");
            Click(Shop + "Item0");
            // 15 for the coin plus 2000 for one mother ship; the second click paid nothing.
            Assert.Equal(tech - 2015, money.GetMoney(MoneyType.Tech));
            Assert.Equal(new[] { 302 }, GM.InventoryManager.MatherShip.Select(m => m.m_id));
            // Short of the price, the purchase is refused.
            money.SetMoney(MoneyType.Gold, 100);
            Click(Shop + "Item2");
            // The refusal is logged, and neither the money nor the held ship count changes.
            Assert.Contains((LogType.Log, "货币不足 Gold 150"), Log);
            Assert.Equal(100, money.GetMoney(MoneyType.Gold));
            Assert.Equal(1, GM.InventoryManager.GetShip(202).m_count);
        }
        [Fact]
        public void TheWornGearComesBackFromTheSaveWithItsRolledAttributes()
        {
            StartToHome(2);
            var body = Player.GetEquipItem(EquipPos.Body);
            long defense = body.m_attributes.GetAttributeValue(CharacterAttributeName.Defense);
            // A value no roll gives, so a re-roll cannot match it.
            body.RandomAttributes.m_list[0].m_value = 99;
            GM.Save();
            // Read after the save, so it holds the 99 that was written.
            var extra = body.RandomAttributes.m_list.Select(a => (a.m_name, a.m_value)).ToList();

            Engine.Reset();
            StartToHome(2);
            body = Player.GetEquipItem(EquipPos.Body);
            // The base defense is restored from the save, not rolled again.
            Assert.Equal(defense, body.m_attributes.GetAttributeValue(CharacterAttributeName.Defense));
            Assert.Equal(extra, body.RandomAttributes.m_list.Select(a => (a.m_name, a.m_value)));
            Assert.Equal(102, Player.GetEquipItem(EquipPos.LeftArm).m_config.m_id);
        }
    }
}
