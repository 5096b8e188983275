/*
 * Character built from a ConfAssetCharacter asset. On Awake it casts the configured effects onto
 * itself: character config, level table, equipment, and passive skills for player-camp characters
 * only. It then equips each configured default item and skips empty slots. Subclasses overriding
 * Awake call base.Awake so this setup runs.
 */
using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// 配置的英雄
	/// </summary>
	public class CharacterWithEquip : Character
	{
		[SerializeField]
		protected ConfAssetCharacter m_confCharacter;

		public long MoveSpeed => GetAttributeValue(CharacterAttributeName.MovementSpeed);

		protected virtual void Awake()
		{
			LoadData();
		}
		
		private void LoadData()
		{
			// Effects are cast before the default equipment is equipped.
			AddConfigEffect();
			// 装备
			AddDefaultEquip();
		}

		private void AddDefaultEquip()
		{
			// 头发
			AddAndEquip(m_confCharacter.m_equipHair);
			// 脸
			AddAndEquip(m_confCharacter.m_equipFace);
			// 身体
			AddAndEquip(m_confCharacter.m_equipBody);
			// 手臂
			AddAndEquip(m_confCharacter.m_equipArm);
			// 腿
			AddAndEquip(m_confCharacter.m_equipLeg);
			// 鞋
			AddAndEquip(m_confCharacter.m_equipShoe);
			// 武器
			AddAndEquipWeapon(m_confCharacter.m_equipWeapon);
		}

		private void AddAndEquip(ConfAssetEquip config)
		{
			// An empty slot in the config is simply skipped.
			if (config == null)
			{
				return;
			}
			EquipItem item = new EquipItem(config);
			EquipItem(item);
		}

		private void AddAndEquipWeapon(ConfAssetEquipWeapon config)
		{
			if(config == null)
			{
				return;
			}
			// Weapon items go through the same EquipItem path, where their equip type maps to
			// LeftArm.
			EquipWeaponItem item = new EquipWeaponItem(config);
			EquipItem(item);
		}

		private void AddConfigEffect()
		{
			// 角色效果
			EffectConfigCharacter configEffect = new EffectConfigCharacter(m_confCharacter);
			configEffect.CastTo(this);
			// 等级加成
			EffectRoleLevel roleLevelEffect = new EffectRoleLevel(m_confCharacter.m_levelupTable);
			roleLevelEffect.CastTo(this);
			// 装备效果
			new EffectEquip().CastTo(this);
			// 玩家被动技能
			if(m_confCharacter.m_camp == ConfAssetCharacter.Camp.Player)
			{
				EffectPassiveSkill passiveSkillEffect = new EffectPassiveSkill();
				passiveSkillEffect.CastTo(this);
			}
		}
		
		/// <summary>
		/// Removes the object from the scene.
		/// </summary>
		public virtual void DestroyMe()
		{
			// Destroys the GameObject outright, unlike Die, which only deactivates it.
			Destroy(gameObject);
		}
	}
}
