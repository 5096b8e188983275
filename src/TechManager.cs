/*
 * Holds upgrade levels per skill type and id, for buildings, active skills and ship upgrades. An
 * upgrade takes two steps: UpgradeInternal stores the pending request and fires the tech panel's
 * animation callback, and UpgradeAfterAnimation later charges the tech money and raises the level.
 * Only one request can be pending, and others are ignored until the second step clears the flag.
 * Levels convert to and from save lists.
 */
using System.Collections.Generic;
using static ELLEDEX.UIGridSkillSelect;
using UnityEngine;

namespace ELLEDEX
{
    public class TechManager : MonoBehaviour
    {
        // 技能等级数据
        private Dictionary<SkillType, Dictionary<int, int>> _skillData =
            new Dictionary<SkillType, Dictionary<int, int>>();
        /// <summary>
        /// Replaces the whole level map and leaves any pending upgrade state as it is.
        /// </summary>
        public void ClearAll()
        {
            _skillData = new Dictionary<SkillType, Dictionary<int, int>>();
        }

        /// <summary>
        /// Set while an upgrade waits for its animation; the next three fields hold that request.
        /// </summary>
        private bool _isUpgrading;
        private SkillType _type;
        private int _id;
        private long _needMoney;

        public long GetBuildingMaxHp(int id)
        {
            var building = PersistentSingleton<GameManager>.Instance.GetConfAssetBuildingData(id);
            if (!building)
            {
                // A missing building config for the id yields 0 max HP.
                return 0;
            }

            return building.GetMaxHp();
        }

        public int GetLevel(ConfAssetBuildingData config)
        {
            return GetLevel(SkillType.Building, config.m_id);
        }

        public int GetLevel(ConfAssetActiveSkill config)
        {
            return GetLevel(SkillType.ActiveSkill, config.m_id);
        }

        public int GetLevel(ConfAssetItemShip config)
        {
            return GetLevel(SkillType.ShipUpgrade, config.m_id);
        }

        /// <summary>
        /// Returns 0 when either the type or the id has no entry, so an id never upgraded reads as
        /// level 0.
        /// </summary>
        public int GetLevel(SkillType type, int id)
        {
            if (!_skillData.TryGetValue(type, out var skillInfos))
            {
                return 0;
            }

            if (skillInfos.TryGetValue(id, out var level))
            {
                return level;
            }

            return 0;
        }

        public void UpgradeBuilding(ConfAssetBuildingData config, long needMoney)
        {
            UpgradeInternal(SkillType.Building, config.m_id, needMoney);
        }

        public void UpgradeShipUpgrade(ConfAssetItemShip config, long needMoney)
        {
            UpgradeInternal(SkillType.ShipUpgrade, config.m_id, needMoney);
        }

        public void Upgrade(ConfAssetActiveSkill config, long needMoney)
        {
            UpgradeInternal(SkillType.ActiveSkill, config.m_id, needMoney);
        }

        void UpgradeInternal(SkillType type, int id, long needMoney)
        {
            // A request made while another waits for its animation is dropped, not queued, and
            // charges nothing.
            if (_isUpgrading)
            {
                return;
            }

            _isUpgrading = true;
            _type = type;
            _id = id;
            _needMoney = needMoney;

            Debug.Log($"调用升级动画 UpgradeInternal: {type}, {id}, {needMoney}");
            // If the panel callback has no handler, ?. skips the call and the flag stays set until
            // UpgradeAfterAnimation runs.
            SingletonMonoBehaviour<PanelTech>.Instance.OnTechUpgrade?.Invoke();
        }

        /// <summary>
        /// Must follow UpgradeInternal, because it reads the stored type, id and cost without
        /// checking the flag.
        /// </summary>
        public void UpgradeAfterAnimation()
        {
            long needMoney = _needMoney;
            SkillType type = _type;
            int id = _id;
            // Money is deducted by adding the negated cost, with no balance check here; a cost of
            // 50 adds -50 tech money.
            PersistentSingleton<GameManager>.Instance.MoneyManager.AddMoney(MoneyType.Tech, -needMoney);

            if (!_skillData.TryGetValue(type, out var skillInfos))
            {
                skillInfos = new Dictionary<int, int>();
                _skillData[type] = skillInfos;
            }

            // A stored level 2 becomes 3 and the event reports 3; an id not yet stored starts at
            // 1.
            if (skillInfos.TryGetValue(id, out var level))
            {
                skillInfos[id] = level + 1;
                GameEvent.OnTechUpgrade.Invoke(type, id, level + 1);
            }
            else
            {
                skillInfos[id] = 1;
                GameEvent.OnTechUpgrade.Invoke(type, id, 1);
            }

            // Cleared last, so a new upgrade request is accepted only after this one is applied.
            _isUpgrading = false;
        }



        /// <summary>
        /// Builds one entry per stored type, each listing its id and level pairs in dictionary
        /// enumeration order.
        /// </summary>
        public List<SaveSkillTypeData> ConvertToSaveData()
        {
            var saveData = new List<SaveSkillTypeData>();

            foreach (var (key, value) in _skillData)
            {
                var typeData = new SaveSkillTypeData
                {
                    skillType = key,
                };

                foreach (var (skillId, level) in value)
                {
                    typeData.skills.Add(
                        new SaveSkillLevel
                        {
                            skillId = skillId,
                            level = level
                        }
                    );
                }

                saveData.Add(typeData);
            }

            return saveData;
        }

        /// <summary>
        /// Merges into existing data: each saved type replaces that type's whole map, and types
        /// absent from the save are kept. A repeated skill id within one type keeps its last level.
        /// </summary>
        public void ConvertFromSaveData(List<SaveSkillTypeData> saveData)
        {
            foreach (var typeData in saveData)
            {
                var levels = new Dictionary<int, int>();
                foreach (var skill in typeData.skills)
                {
                    levels[skill.skillId] = skill.level;
                }

                _skillData[typeData.skillType] = levels;
            }
        }
    }
}
