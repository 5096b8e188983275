using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 保存玩家技能的数据
    /// </summary>
    [System.Serializable]
    public class SaveSkillLevel
    {
        /// <summary>
        /// 道具ID
        /// </summary>
        public int skillId;
        /// <summary>
        /// 强化等级
        /// </summary>
        public int level;
    }

    /// <summary>
    /// The levels of one skill type's skills.
    /// </summary>
    [System.Serializable]
    public class SaveSkillTypeData
    {
        public UIGridSkillSelect.SkillType skillType;
        public List<SaveSkillLevel> skills = new List<SaveSkillLevel>();
    }

    /// <summary>
    /// 保存背包的ITEM数据
    /// </summary>
    [System.Serializable]
    public class SaveItem
    {
        public int id;
        public int bagIndex;
        public ItemType itemType;
        public EquipType equipType;
        public bool isEquipped;
        /// <summary>
        /// Filled only for equip items; for other types these are left at defaults.
        /// </summary>
        public CharacterAttributeManager attributes;
        public CharacterAttributeManager randomAttributes;
    }

    /// <summary>
    /// 保存的母舰数据
    /// </summary>
    [Serializable]
    public class SaveMatherShip
    {
        public int id;
    }

    /// <summary>
    /// 保存的出击战舰数据
    /// </summary>
    [Serializable]
    public class SaveShip
    {
        public int id;
        public int count;
    }

    /// <summary>
    /// 保存的货币数据
    /// </summary>
    [Serializable]
    public class SaveMoney
    {
        public MoneyType type;
        public long amount;
    }

    /// <summary>
    /// 保存玩家数据
    /// </summary>
    [System.Serializable]
    public class PlayerSaveData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int characterId;
        /// <summary>
        /// 战舰套
        /// </summary>
        public List<SaveShip> ships;
        /// <summary>
        /// 母舰套
        /// </summary>
        public List<SaveMatherShip> matherShips;
        /// <summary>
        /// 背包物品
        /// </summary>
        public List<SaveItem> inventoryItems;
        /// <summary>
        /// 保存金币与科技点
        /// </summary>
        public List<SaveMoney> moneys;
        /// <summary>
        /// 技能升级
        /// </summary>
        public List<SaveSkillTypeData> skillData;

        /// <summary>
        /// Starts a fresh save with the selected character's starting Tech money. ships,
        /// inventoryItems and characterId are not set here.
        /// </summary>
        public void CreateNewData()
        {
            var config = PersistentSingleton<GameManager>.Instance.GetSelectedCharacter();
            matherShips = new List<SaveMatherShip>();
            moneys = new List<SaveMoney>();
            // Tech is the only currency carried between runs, which matches GetMoneySaveData.
            moneys.Add(new SaveMoney() { type = MoneyType.Tech, amount = config.m_techMoney });
            skillData = new List<SaveSkillTypeData>();
        }
    }
}
