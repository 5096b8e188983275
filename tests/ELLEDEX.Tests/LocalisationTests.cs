/*
 * Checks that a lord's name and description, and a ship's name and next-level tip, come from the
 * terms table in I2's current language. The ship's tip needs a level, so the tech manager is first
 * loaded with ShipUpgrade 201 at level 1. The test switches to English and restores the earlier
 * language in finally, so the default table is not left changed.
 */
using System.Collections.Generic;
using I2.Loc;
using Xunit;
using static ELLEDEX.UIGridSkillSelect;

namespace ELLEDEX.Tests
{
    /// <summary>Names, descriptions and tips read the terms table in I2's current language.</summary>
    public class LocalisationTests : EngineTest
    {
        [Fact]
        public void NamesDescriptionsAndTipsFollowI2sCurrentLanguage()
        {
            var gm = GameSetup.GameManager();
            var lord = gm.GetSelectedCharacter();
            var ship = gm.GetConfAssetShip(201);
            gm.TechManager.ConvertFromSaveData(new List<SaveSkillTypeData>
            {
                new SaveSkillTypeData { skillType = SkillType.ShipUpgrade, skills = { new SaveSkillLevel { skillId = 201, level = 1 } } },
            });
            Assert.Equal(("人类领主", "护卫舰"), (lord.Name, ship.Name));
            Assert.Equal("快速的护卫舰。下一级：生命+40 攻击+6 花费200", ship.GetNextLevelTip());

            var language = LocalizationManager.CurrentLanguage;
            try
            {
                LocalizationManager.CurrentLanguage = "English";
                Assert.Equal(("Human Lord", "A tough human fleet commander; starts with 10000 Tech"), (lord.Name, lord.Desc));
                Assert.Equal("A fast escort ship.Next level: HP +40 Attack +6 Cost 200", ship.GetNextLevelTip());
            }
            finally { LocalizationManager.CurrentLanguage = language; }
        }
    }
}
