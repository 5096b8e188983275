/*
 * Configuration asset for a scene weapon, typed as an equip item, holding its prefab, attribute
 * set and damage type, and a link to the next level's weapon asset.
 */
using UnityEngine;

namespace ELLEDEX
{
	[CreateAssetMenu(fileName = "ConfAssetSceneWeapon_", menuName = "MM/Weapon/ConfAssetSceneWeapon", order = 1)]
	public class ConfAssetSceneWeapon : ConfAssetItem
	{
		public int minLevel = 1;
		public int maxLevel = 100;

		public ConfAssetSceneWeapon()
		{
			m_type = ItemType.Equip;
		}

		/// <summary>
		/// 场景武器预制体
		/// </summary>
		public SceneWeaponHolder m_prefab;

		/// <summary>
		/// 场景武器属性
		/// </summary>
		public CharacterAttributeManager m_attributes = new CharacterAttributeManager();

		/// <summary>
		/// Points to another asset of this same type.
		/// </summary>
		public ConfAssetSceneWeapon m_nextLevelConf;

		/// <summary>
		/// 伤害类型
		/// </summary>
		public DamageType m_damageType;
	}
}
