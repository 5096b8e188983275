/*
 * Checks the config CSV export: the output of Host.Csv is split into sections, and each row is
 * keyed by the names in its section's header. Rows are looked up by ID to check chosen cells of
 * loaded configs. A building config built in memory then checks the quoting of a comma and the
 * defaults of its unset fields.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            // Two quotes inside a quoted cell give one quote, and any other quote toggles quoting.
            // A comma splits only outside quotes, so "Tower, north",x gives the cells Tower, north
            // and x.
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
            // The last cell is added after the loop, so a,b gives two cells and an empty line
            // gives one empty cell.
            cells.Add(cell.ToString());
            return cells;
        }

        /// <summary>The row as header name → cell; the row must have exactly the header's columns.</summary>
        static Dictionary<string, string> Row(string head, ICsvData config) => Row(head, config.CsvData());

        static Dictionary<string, string> Row(string head, string line)
        {
            var names = Cells(head);
            var cells = Cells(line);
            // A mismatch here catches a row whose comma was not quoted, which would shift every
            // later column.
            Assert.Equal(names.Count, cells.Count);
            var row = new Dictionary<string, string>();
            // If two header names are the same, the later column overwrites the earlier one.
            for (int i = 0; i < names.Count; i++) row[names[i]] = cells[i];
            return row;
        }

        [Fact]
        public void EachConfigRowHasItsHeaderColumns()
        {
            // The host's csv subcommand: per loaded list a "# name" line, its header, then its rows.
            Flow.StartToMainMenu();
            var output = new StringWriter();
            Host.Csv(output);
            var rows = new List<Dictionary<string, string>>();
            string head = null;
            // Empty lines are dropped and a trailing \r is trimmed, so the parse also works on
            // CRLF output.
            foreach (var line in output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')))
            {
                // A "# " line starts a new list, so the next line is taken as that list's header.
                if (line.StartsWith("# ")) head = null;
                else if (head == null) head = line;
                else rows.Add(Row(head, line));
            }
            // Single throws if an ID is missing or appears in more than one list, so each ID
            // checked here must be unique across all the exported lists.
            Dictionary<string, string> Config(string id) => rows.Single(r => r["ID"] == id);
            Assert.Equal(("星际护甲", "Body"), (Config("101")["名称"], Config("101")["装备类型"]));
            Assert.Equal(("护卫舰", "HpMax:20;AttackPower:3"), (Config("201")["名称"], Config("201")["升一级科技属性"]));
            Assert.Equal("AttackPower:10;FireCoolDown:150;MagazineCapacity:30;ReloadInterval:2", Config("702")["属性"]);
            Assert.Equal(("SpawnAtSelf", "1:4:15:200:;2:3:10:400:"), (Config("501")["主动技能类型"], Config("501")["科技升级数据"]));
            // Every active skill is exported under the spawn skill's header; the heal pads its columns.
            Assert.Equal("HealAllBuildings", Config("502")["主动技能类型"]);
            Assert.Equal(("兵营", "1000"), (Config("41")["名称"], Config("41")["科技升一级血量"]));

            var tower = ScriptableObject.CreateInstance<ConfAssetBuildingData>();
            tower.m_termName = "Tower, north";
            tower.m_price = new List<Money> { new Money(MoneyType.Gold, 50), new Money(MoneyType.Clay, 5) };
            tower.m_maxLevel = 7;
            var building = Row(ConfAssetBuildingData.CsvHead(), tower);
            Assert.Equal(("Tower, north", "Gold:50;Clay:5"), (building["名称"], building["价格"]));
            // The lord levels are never set on this config, and they export as 1 and 100.
            Assert.Equal(("1", "100", "7"), (building["领主最小等级"], building["领主最大等级"], building["最大科技等级"]));
        }
    }
}
