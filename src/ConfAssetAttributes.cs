/*
 * Keeps a list of character attributes as a standalone asset, created from the ELLEDEX attribute
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 角色属性配置表
    /// </summary>
    [CreateAssetMenu(fileName = "ConfigAttributes_", menuName = "ELLEDEX/Attribute/ConfAttributesAsset", order = 1)]
    public class ConfAssetAttributes : ScriptableObject
    {
        public List<CharacterAttribute> m_attributes;
    }
}
