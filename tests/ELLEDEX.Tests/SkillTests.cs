using System.Linq;
using ELLEDEX.Skill;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    public class SkillTests : EngineTest
    {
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
            skills.Add(blade);
            skills.Add(null);

            Assert.Equal(2, skills.Data[1].m_level);
            Assert.Equal(5 * 2 + 7, skills.GetAttributeValue(CharacterAttributeName.AttackPower));
            Assert.Equal(0, skills.GetAttributeValue(CharacterAttributeName.Defense));
        }

        [Fact]
        public void CastingAtAPositionHealsEveryBuilding()
        {
            new GameObject("Factories").AddComponent<UnitFactoryManager>();
            var walls = new[] { "Wall", "Tower" }.Select(name => GameSetup.Inactive<SceneBuilding>(name).Set("m_maxHp", 100L).Live()).ToArray();
            foreach (var wall in walls) wall.TakeDamage(70, Vector3.zero, Vector2.zero);

            ScriptableObject.CreateInstance<ConfAssetHealAllBuildings>().Cast(new Vector3(9, 9, 0));

            foreach (var wall in walls)
            {
                wall.TakeDamage(70, Vector3.zero, Vector2.zero);
                Assert.False(wall.IsDead());
            }
        }
    }
}
