/*
 * Configures a character: localized name and description, icon, job, race, six equipment slots
 * plus a weapon, starting items, base attributes and a level table. It also holds the camp,
 * starting tech and gold amounts, the team size limit, and lists of starting buildings, ships and
 * active skills. TDGameManager reads the gold amount when the Home scene has no save.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

namespace ELLEDEX
{
    /// <summary>
    /// 角色配置表
    /// </summary>
    [CreateAssetMenu(fileName = "ConfigCharacter_", menuName = "ELLEDEX/Character/ConfAssetCharacter", order = 1)]
    public class ConfAssetCharacter : ScriptableObject, ICsvData
    {
        public enum Camp
        {
            Player = 1,
            Enemy = 2,
        }

        /// <summary>
        /// 唯一，可索引
        /// </summary>
        public int m_id;

        [TermDropdown]
        public string m_termName;

        /// <summary>
        /// Name and Desc are looked up on every read, so they follow the current I2 language.
        /// </summary>
        public string Name => LocalizationManager.GetTranslation(m_termName);

        [TermDropdown]
        public string m_termDesc;

        public string Desc => LocalizationManager.GetTranslation(m_termDesc);

        public Sprite m_icon;

        public Jobs m_job;

        public RaceType m_raceType;
        public ConfAssetEquip m_equipHair;
        public ConfAssetEquip m_equipFace;
        public ConfAssetEquip m_equipBody;
        public ConfAssetEquip m_equipArm;
        public ConfAssetEquip m_equipLeg;
        public ConfAssetEquip m_equipShoe;

        /*初始物品*/
        public List<ConfAssetItem> m_initItems;

        public ConfAssetEquipWeapon m_equipWeapon;

        public List<CharacterAttribute> m_attributes;
        public ConfAssetCharacterLevel m_levelupTable;

        public string CsvData()
        {
            return "";
        }

        /// <summary>
        /// Defaults to Enemy, so a character counts as Player only when the asset sets it
        /// explicitly.
        /// </summary>
        public Camp m_camp = Camp.Enemy;
        /*初始科技币*/
        public long m_techMoney = 10000;
        /*初始金币*/
        public long m_goldMoney = 3000;
        /// <summary>
        /// 最大队员数量
        /// </summary>
        public int m_maxSelectCount = 3;
        /*初始建筑*/
        public List<ConfAssetBuildingData> m_mustBuilding;
        /*初始建筑*/
        public List<ConfAssetBuildingData> m_initBuilding;
        /*初始舰船*/
        public List<ConfAssetItemShip> m_initShip;
        /*初始主动技能*/
        public List<ConfAssetActiveSkill> m_initActiveSkill;
    }
}
