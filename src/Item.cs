/*
 * Base inventory item wrapping a config asset, with a stack count starting at 1. Subclasses
 * override OnAdd for effects on entering the inventory and OnEquip/OnUnequip for equipment. The
 * base versions only record the equipped flag and bag index.
 */
using System;

namespace ELLEDEX
{
    // 道具
    [Serializable]
    public class Item
    {
        public ConfAssetItem m_config;
        public int m_bagIndex;
        protected bool m_isEquipped; // 是否已装备
        public ItemType Type => m_config.Type;
        public virtual string Desc => m_config.Desc;

        public int m_count = 1; // 道具叠加数量

        public Item(ConfAssetItem config)
        {
            m_config = config;
            m_count = 1;
        }

        public string GetName()
        {
            return m_config.Name;
        }

        public bool IsEquipped => m_isEquipped;

        public virtual void OnEquip(int bagIndex, Character character)
        {
            m_isEquipped = true;
            m_bagIndex = bagIndex;
        }

        public virtual void OnUnequip(Character character)
        {
            m_isEquipped = false;
        }

        public virtual void OnAdd() { }
    }
}
