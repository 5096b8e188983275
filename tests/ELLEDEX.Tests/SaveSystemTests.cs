/*
 * Exercises the save store through its public calls. It builds a save file name under the data
 * path's Save folder, writes a typed object and reads it back, and checks that files exist and can
 * be deleted one at a time or all at once. A missing file and a file holding text that cannot be
 * parsed both load as null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace ELLEDEX.Tests
{
    public class SaveSystemTests : EngineTest
    {
        /// <summary>
        /// A serializable record with one scalar and one list, so the round trip shows that both
        /// kinds of member survive.
        /// </summary>
        [Serializable]
        public class Data
        {
            public long m_money;
            public List<int> m_levels = new List<int>();
        }

        [Fact]
        public void SaveUnderTheFullNameRoundTrips()
        {
            string path = SaveSystem.GetSaveFileName("Player");
            // The expected path adds "/Player.data" by hand after Path.Combine, which pins both
            // the forward slash and the .data suffix.
            Assert.Equal(Path.Combine(DataPath, "Save") + "/Player.data", path);
            SaveSystem.Save(path, new Data { m_money = 42, m_levels = { 1, 3 } });
            Assert.True(SaveSystem.SaveFileExists("Player"));

            // Save is given the full path but Load takes only the short name, so both must resolve
            // to the same file.
            var loaded = SaveSystem.Load<Data>("Player");
            Assert.Equal(42, loaded.m_money);
            Assert.Equal(new[] { 1, 3 }, loaded.m_levels);

            SaveSystem.DeleteSaveFile("Player");
            Assert.False(SaveSystem.SaveFileExists("Player"));
        }

        [Fact]
        public void AMissingOrBrokenFileLoadsAsNull()
        {
            Assert.Null(SaveSystem.Load<Data>("Player"));
            // The broken text is written through GetSaveFileName so that it lands exactly where
            // Load looks.
            File.WriteAllText(SaveSystem.GetSaveFileName("Player"), "{ not json");
            Assert.Null(SaveSystem.Load<Data>("Player"));
            SaveSystem.DeleteAllSaveFiles();
            Assert.False(SaveSystem.SaveFileExists("Player"));
        }
    }
}
