/*
 * Base damageable character that keeps hit points, mana, an attribute list, active effects,
 * equipment and weapon slots. Health is reset to the HpMax attribute on every enable. TakeDamage
 * and AddHp change it, clamp it, and raise the damage, heal and death events. Death plays effects
 * and deactivates the object. Attribute values come from the attribute manager, which
 * CalcEffectAttributes empties and then lets the effect manager update whenever an effect is
 * added. Equipping asks the equip manager first and then swaps the matching body-part sprites,
 * while weapons go through a separate weapon manager.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ELLEDEX
{
	public class Character : IDamageable
	{
		/// <summary>
		/// Starts at 1. EffectRoleLevel looks up this level in its table.
		/// </summary>
		protected int m_level = 1;
		public int Level => m_level;
		
		[Header("---- HEALTH ----")]
		[SerializeField]
		private bool showOnHeadHealthBar = true;

		[Header("---- DEATH ----")]
		[SerializeField] protected GameObject deathVFX;
		[SerializeField] protected AudioData[] deathSFX;
		
		// ---------- Events ----------
		public UnityEvent OnTakeDamageEvent;  // 受击事件
		public UnityEvent OnTakeHealEvent;    // 治疗事件
		public UnityEvent OnDeathEvent;       // 死亡事件
		
		
		// ---------- HP、MP ----------
		[SerializeField]
		protected long m_hp;
		[SerializeField]
		protected long m_mp;
		/// <summary>
		/// Percentage attributes are stored as integers on this scale. GetAttributesText divides by
		/// it, so a stored 1555 is shown as 0.1555.
		/// </summary>
		public const long PERCENT_FACTOR = 10000; 
		
		// ---------- Attributes ----------
		protected CharacterAttributeManager m_attributeManager = new();
		
		// ---------- Effect ----------
		protected GameEffectManager m_effectManager = new();
		
		// ---------- Equip ----------
		protected EquipManager m_equipManager = new();
		
		// ---------- Weapon ----------
		[SerializeField]
		protected EquipWeaponManager m_equipWeaponManager;
		
		// ---------- Show ----------
		[SerializeField] protected SpriteRenderer m_showHair;
		[SerializeField] protected SpriteRenderer m_showFace;
		[SerializeField] protected SpriteRenderer m_showBody;
		[SerializeField] protected SpriteRenderer m_showArmLeft;
		[SerializeField] protected SpriteRenderer m_showArmRight;
		[SerializeField] protected SpriteRenderer m_showLegLeft;
		[SerializeField] protected SpriteRenderer m_showLegRight;
		[SerializeField] protected SpriteRenderer m_showShoeLeft;
		[SerializeField] protected SpriteRenderer m_showShoeRight;

		// ------------------- IDamageable -------------------
		public override bool IsDead()
		{
			return m_hp <= 0;
		}
		
		public override CharacterType GetCharacterType()
		{
			return CharacterType.None;
		}
		
		protected virtual void OnEnable()
		{
			// Every enable restores full health from HpMax, so a character deactivated by Die
			// comes back at full health when reactivated. Enemies also register with EnemyManager
			// here.
			m_hp = GetAttributeValue(CharacterAttributeName.HpMax);
			if (GetCharacterType() == CharacterType.Enemy) EnemyManager.Instance.AddToList(gameObject);
		}
		
		protected virtual void OnDisable()
		{
			// Die deactivates the object, which lands here and removes an enemy from EnemyManager.
			if (GetCharacterType() == CharacterType.Enemy) EnemyManager.Instance.RemoveFromList(gameObject);
		}
		
		public override void AddHp(long hp)
		{
			long maxHp = GetAttributeValue(CharacterAttributeName.HpMax);
			// Only the upper bound is enforced. For example, hp 90, max 100 and a heal of 30 gives
			// 100. The heal event fires even when nothing changed.
			m_hp += hp;
			if (m_hp > maxHp)
				m_hp = maxHp;
			
			// ★ 触发治疗事件
			OnTakeHealEvent?.Invoke();
		}
		
		public override void TakeDamage(long damage, Vector3 hitPoint, Vector2 hitDirection)
		{
			// Once hp is zero, further hits are ignored, so Die and the death event run only once
			// per life.
			if (m_hp <= 0) return;
			
			// Example: hp 50 and damage 80 gives -30. The damage event fires, hp is clamped to 0,
			// then Die runs and OnDeathEvent fires.
			m_hp -= damage;
			
			// ★ 触发受击事件（核心）
			OnTakeDamageEvent?.Invoke();
			
			if (m_hp < 0) m_hp = 0;
			
			if (m_hp <= 0)
			{
				Die();
				// ★ 触发死亡事件
				OnDeathEvent?.Invoke();
			}
		}
		
		// 死亡
		public virtual void Die()
		{
			// The object is deactivated after the sound and the pooled VFX are triggered. In
			// TakeDamage, OnDeathEvent is raised only after this deactivation.
			PersistentSingleton<GameManager>.Instance.AudioManager.PlayRandomSFX(deathSFX);
			if (deathVFX != null)
			{
				PoolManager.Release(deathVFX, transform.position);
			}
			gameObject.SetActive(false);
		}
		
		// 获取攻击力
		public virtual long GetDamage()
		{
			// The base character deals no damage. Subclasses supply a value by overriding this.
			return 0;
		}

		// 命中效果（受击）
		public virtual void TriggerPrefab(Vector3 hitPoint, DamageType damageType)
		{
			
		}

		// ------------------- 属性 -------------------
		// 属性访问
		public float Lifesteal => m_attributeManager.GetAttributeValue(CharacterAttributeName.LifeSteal);
		/// <summary>
		/// These properties read long attribute values as float and do not divide by
		/// PERCENT_FACTOR, so a stored CritChance of 1555 reads as 1555.
		/// </summary>
		public float AttackPower => m_attributeManager.GetAttributeValue(CharacterAttributeName.AttackPower);
		public float CritChance => m_attributeManager.GetAttributeValue(CharacterAttributeName.CritChance);
		public float CritMultiplier => m_attributeManager.GetAttributeValue(CharacterAttributeName.CritMultiplier);
		public float ArmorPenetration => m_attributeManager.GetAttributeValue(CharacterAttributeName.ArmorPenetration);

		public void AddAttributes(CharacterAttributeManager attributes)
		{
			m_attributeManager.AddAttributes(attributes);
		}

		public void AddAttribute(CharacterAttributeName name, long value)
		{
			m_attributeManager.AddAttribute(name,value);
		}

		/// <summary>
		/// Returns 0 in the base class. Nothing in this class calls it.
		/// </summary>
		protected virtual long CalAttribute(CharacterAttributeName name)
		{
			return 0;
		}
		
		public override long GetAttributeValue(CharacterAttributeName name)
		{
			return m_attributeManager.GetAttributeValue(name);
		}

		public void SetAttributeValue(CharacterAttributeName name, long value)
		{
			m_attributeManager.SetAttributeValue(name,value);
		}
		// ------------------- Effect -------------------

		private void UpdateEffectAttributes()
		{
			m_effectManager.UpdateTarget(this);
		}

		protected void CalcEffectAttributes()
		{
			// Clears the attribute list before the effect manager updates this character, so no
			// earlier value survives unless the update writes it again.
			ResetEffectAttributes();
			UpdateEffectAttributes();
		}

		private void ResetEffectAttributes()
		{
			m_attributeManager.Clear();
		}

		public virtual void AddMP(long value)
		{
			m_mp += value;
			// Mana is capped at MaxMana but has no lower bound here.
			m_mp = Math.Min(m_mp, GetAttributeValue(CharacterAttributeName.MaxMana));
		}

		public virtual bool SubMP(long value)
		{
			// Refuses without changing mana when it is insufficient. For example, mp 30 and value
			// 40 returns false and mp stays 30.
			if (m_mp < value) return false;
			m_mp -= value;
			return true;
		}
		public GameEffectManager EffectManager => m_effectManager;
		
		public void AddEffect(GameEffect effect)
		{
			m_effectManager.AddEffect(effect);
			// Every added effect triggers a full recalculation through OnEffectAdded, which
			// subclasses may override.
			OnEffectAdded(effect);
		}
		
		protected virtual void OnEffectAdded(GameEffect effect)
		{
			CalcEffectAttributes();
		}

		public bool HasEffect(GameEffectType type)
		{
			return m_effectManager.HasEffect(type);
		}
		
		// ------------------- Equip -------------------
		public virtual bool EquipItem(Item item, EquipPos pos = EquipPos.None, bool force = false)
		{
			// Only items whose config type is Equip pass. When no position is given, GetEquipPos
			// derives one from the item's equip type.
			if(item.m_config.Type != ItemType.Equip) return false;
			EquipItem equipItem = item as EquipItem;
			if(pos == EquipPos.None)
				pos = GetEquipPos(equipItem);
			
			// ---Show---
			ConfAssetEquip config = equipItem.EquipConfig;
		
			// The equip manager is asked first, so a refused item leaves the visual as it was.
			if (!m_equipManager.EquipItem(this, equipItem, pos, force)) return false;
			// Sprites change only after the equip manager accepts the item. Legs and shoes set
			// both left and right renderers from one sprite. Positions not listed change no sprite
			// but still return true.
			switch (pos)
			{
				case EquipPos.Hair:
					m_showHair.sprite = config.m_show;
					break;
				case EquipPos.Face:
					m_showFace.sprite = config.m_show;
					break;
				case EquipPos.Body:
					m_showBody.sprite = config.m_show;
					break;
				case EquipPos.LeftArm:
					m_showArmLeft.sprite = config.m_show;
					break;
				case  EquipPos.RightArm:
					m_showArmRight.sprite = config.m_show;
					break;
				case EquipPos.Leg:
					m_showLegLeft.sprite = config.m_show;
					m_showLegRight.sprite = config.m_show;
					break;
				case EquipPos.Shoe:
					m_showShoeLeft.sprite = config.m_show;
					m_showShoeRight.sprite = config.m_show;
					break;
				default:
					break;
			}
			return true;
		}
		
		public virtual bool UnequipItem(EquipPos pos)
		{
			return m_equipManager.UnequipItem(this, pos);
		}

		public EquipItem GetEquipItem(EquipPos pos)
		{
			return m_equipManager.GetEquipItem(pos);
		}

		public virtual void RotationWeapon(float angle)
		{
			m_equipWeaponManager.SetRotation(angle);
		}
		
		public virtual bool AddEquipWeapon(ConfAssetEquipWeapon config, EquipPos pos)
		{
			if (config == null)
			{
				Debug.LogWarning("ConfAssetEquipWeapon is null");
				return false;
			}
			return m_equipWeaponManager.AddWeapon(config, pos);
		}
		
		public virtual bool RemoveEquipWeapon(EquipPos pos)
		{
			return m_equipWeaponManager.RemoveWeapon(pos);
		}

		public virtual void Fire()
		{
			m_equipWeaponManager.Fire();
		}
		
		public virtual EquipPos GetEquipPos(EquipItem item)
		{
			// Arm and EquipWeapon both map to LeftArm, so RightArm is used only when a caller
			// passes it explicitly. Unlisted types give None, which EquipItem passes on to the
			// equip manager.
			switch (item.EquipType)
			{
				case EquipType.Hair:
					return EquipPos.Hair;
				case EquipType.Face:
					return EquipPos.Face;
				case EquipType.Arm:
					return EquipPos.LeftArm;
				case EquipType.Leg:
					return EquipPos.Leg;
				case EquipType.Shoe:
					return EquipPos.Shoe;
				case EquipType.Body:
					return EquipPos.Body;
				case EquipType.EquipWeapon:
					return EquipPos.LeftArm;
				default:
					return EquipPos.None;
			}
		}

		public long GetEquipAttributeValue(CharacterAttributeName name)
		{
			// EffectEquip reads this per-attribute equipment total.
			return m_equipManager.GetAttribute(name);
		}
	}
}
