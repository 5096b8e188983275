using System;
using System.Collections.Generic;
using System.Linq;

namespace ELLEDEX
{
    /// <summary>
    /// Builds the cells of the config CSV export: each method returns one cell, with a list's
    /// entries joined by ';' and an entry's parts by ':'.
    /// </summary>
    public static class CsvTool
    {
        /// <summary>
        /// A value holding a comma, quote or line break is quoted, with its quotes doubled.
        /// </summary>
        public static string EscapeCsv(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            if (value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private static string List<T>(IEnumerable<T> items, Func<T, string> format)
        {
            return EscapeCsv(items == null ? "" : string.Join(";", items.Select(format)));
        }

        public static string ListInt(List<int> list) => List(list, i => i.ToString());

        public static string ListMoney(List<Money> list) => List(list, m => $"{m.m_type}:{m.m_value}");

        public static string ListAttribute(List<CharacterAttribute> list) => List(list, a => $"{a.m_name}:{a.m_value}");

        public static string ListTechMaterial(List<ConfAssetItemTechMaterial> list) => List(list, m => m == null ? "" : m.m_id.ToString());

        public static string ListLevelData(List<ConfAssetItemShip.LevelData> list) =>
            List(list, d => $"{d.m_level}:{(d.m_prefab == null ? "" : d.m_prefab.name)}");

        public static string ListTechLevelData(List<ConfAssetSpawnAtSelf.TechLevelData> list) =>
            List(list, d => $"{d.m_level}:{d.m_coolDown}:{d.m_mp}:{d.m_amount}:" +
                string.Join("|", (d.m_materials ?? new List<ConfAssetItemTechMaterial>()).Select(m => m == null ? "" : m.m_id.ToString())));
    }
}
