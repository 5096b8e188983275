using System.Collections.Generic;
using System.IO;
using System.Text;
using ELLEDEX.Skill;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    /// <summary>The config export: each config's row has its header's columns, in the header's order.</summary>
    public class CsvExportTests : EngineTest
    {
        /// <summary>The cells of one CSV line, quoted cells unquoted.</summary>
        static List<string> Cells(string line)
        {
            var cells = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
                else cell.Append(c);
            }
            cells.Add(cell.ToString());
            return cells;
        }

        /// <summary>The row as header name → cell; the row must have exactly the header's columns.</summary>
        static Dictionary<string, string> Row(string head, ICsvData config)
        {
            var names = Cells(head);
            var cells = Cells(config.CvsData());
            Assert.Equal(names.Count, cells.Count);
            var row = new Dictionary<string, string>();
            for (int i = 0; i < names.Count; i++) row[names[i]] = cells[i];
            return row;
        }

        [Fact]
        public void EachConfigRowHasItsHeaderColumns()
        {
            var gm = GameSetup.GameManager();
            var armor = Row(ConfAssetEquip.CvsHead(), gm.GetEquipConfig(101));
            Assert.Equal(("101", "星际护甲", "Body"), (armor["ID"], armor["名称"], armor["装备类型"]));
            var ship = Row(ConfAssetItemShip.CvsHead(), gm.GetConfAssetShip(201));
            Assert.Equal(("201", "护卫舰"), (ship["ID"], ship["名称"]));

            var tower = ScriptableObject.CreateInstance<ConfAssetBuildingData>();
            tower.m_termName = "Tower, north";
            tower.m_price = new List<Money> { new Money(MoneyType.Gold, 50), new Money(MoneyType.Clay, 5) };
            tower.m_maxLevel = 7;
            var building = Row(ConfAssetBuildingData.CvsHead(), tower);
            Assert.Equal(("Tower, north", "Gold:50;Clay:5"), (building["名称"], building["价格"]));
            Assert.Equal(("1", "100", "7"), (building["领主最小等级"], building["领主最大等级"], building["最大科技等级"]));

            var blade = ScriptableObject.CreateInstance<ConfAssetEquipWeapon>();
            blade.m_levels = new[] { new ConfAssetEquipWeapon.LevelData { m_level = 1 } };
            blade.m_levels[0].m_attributes.SetAttributeValue(CharacterAttributeName.AttackPower, 12);
            Assert.Equal("AttackPower:12", Row(ConfAssetEquipWeapon.CvsHead(), blade)["属性"]);

            var mine = ScriptableObject.CreateInstance<ConfAssetSpawnAtSelf>();
            mine.m_levelTechDatas.Add(new ConfAssetSpawnAtSelf.TechLevelData { m_level = 2, m_coolDown = 1.5f, m_mp = 10, m_amount = 300 });
            var skill = Row(ConfAssetSpawnAtSelf.CvsHead(), mine);
            Assert.Equal(("SpawnAtSelf", "2:1.5:10:300:"), (skill["主动技能类型"], skill["科技升级数据"]));
            // Every active skill is exported under the spawn skill's header; the heal pads its columns.
            Assert.Equal("HealAllBuildings", Row(ConfAssetSpawnAtSelf.CvsHead(), ScriptableObject.CreateInstance<ConfAssetHealAllBuildings>())["主动技能类型"]);
        }
    }
}
