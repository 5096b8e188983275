/*
 * An equipment item whose attributes are rolled from its equip config at construction. Fixed
 * attributes copy the config value, random ones draw a value in the configured range, and a
 * separate set of extra attributes comes from the config. Desc joins both sets into one text.
 */
using System;
using I2.Loc;
using UnityEngine;

namespace ELLEDEX
{
    [Serializable]
    public class EquipItem : Item
    {
        //装备
        public ConfAssetEquip EquipConfig => m_config as ConfAssetEquip;
        public EquipType EquipType => EquipConfig.m_equipType;
        /// <summary>
        /// The extra-attribute heading and its list appear only when at least one extra attribute
        /// exists; otherwise the text ends after a newline.
        /// </summary>
        public override string Desc => EquipConfig.DescBase + "\n" + m_attributes.GetAttributesText() + "\n" + (m_randomAttributes.m_list.Count > 0 ? ScriptLocalization.额外属性 + "\n" + m_randomAttributes.GetAttributesText() : "");
        public CharacterAttributeManager m_attributes = new CharacterAttributeManager();
        public CharacterAttributeManager m_randomAttributes = new CharacterAttributeManager();
        public CharacterAttributeManager RandomAttributes => m_randomAttributes;

        public EquipItem(ConfAssetItem config) : base(config)
        {
            for (int i = 0; i < EquipConfig.m_attributes.m_list.Count; i++)
            {
                CharacterAttribute attribute = EquipConfig.m_attributes.m_list[i];
                long value = attribute.m_value;
                if (attribute.m_isRandom)
                {
                    // The float draw is truncated by the cast, so a range of 5 to 10 yields 5
                    // through 9, with 10 only on an exact top draw.
                    value = (long)UnityEngine.Random.Range((float)attribute.m_randomMin, (float)attribute.m_randomMax);
                }
                m_attributes.SetAttributeValue(attribute.m_name, value, true);
            }
            // Replaces the empty manager made by the field initializer with the config's rolled
            // extra attributes.
            m_randomAttributes = EquipConfig.GetRandomAttributes();
        }
    }
}
