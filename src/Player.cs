/*
 * Drives the player character. On Start it loads the selected character config and casts its base
 * effects. It then rebuilds mother ships and equipment from the save data held by GameManager, or
 * gives default gear when the saved inventory is empty. While enabled it listens to game events
 * for equipment, weapons, population, buildings and passive skills, and answers each one by
 * recalculating effect attributes. Damage first passes several guards and an optional magic shield
 * that turns hits into mana cost, then opens a short invincibility window. Scene weapons and
 * attribute weapons live in two managers, and this class forwards firing, rotation, visibility,
 * prefab triggers and clearing to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

namespace ELLEDEX
{
    /// <summary>
    /// Adds player-only behaviour to Character: save loading, mana shield and regeneration,
    /// experience levels, the two weapon managers and arm visibility for held weapons.
    /// </summary>
    public class Player : Character
    {
        // 玩家存档
        public const string SaveFile = "Player";

        // 配置
        [SerializeField] private ConfAssetCharacter m_confCharacter;

        // 职业
        private int m_job = 1;

        [FormerlySerializedAs("m_disposableManager")] [SerializeField]
        private SceneWeaponManager m_sceneWeaponManager;

        /// <summary>
        /// Holds attribute weapons; it also supplies the HP, MP, hit, roll and shield threshold
        /// prefabs used below.
        /// </summary>
        [SerializeField] private AttributeWeaponManager m_attributeWeaponManager;

        // 魔法盾预制体
        [SerializeField] private GameObject m_magicShieldPrefab;

        // 魔法盾增加减少的法力值
        [SerializeField] private int _shieldParam = 10;

        // 魔法盾
        private List<GameObject> m_magicShield = new List<GameObject>();

        // 无敌状态
        private bool m_invincible = false;

        // 无敌时间
        [SerializeField] private float m_invincibleTime = 1f;

        /// <summary>
        /// When set, TakeDamage returns before any other check, so neither health nor shield mana
        /// ever drops.
        /// </summary>
        public bool IsGodMod = false;
        public int Job => m_job;
        private Collider2D m_collider2D;
        private Coroutine m_regenCoroutine;

        /// <summary>
        /// Objects registered through AddFollowSkill; they are destroyed only by ClearWeapon.
        /// </summary>
        private List<GameObject> _followSkillList = new List<GameObject>();

        public void AddFollowSkill(GameObject skill)
        {
            _followSkillList.Add(skill);
        }

        // 获取武器总数量
        public int WeaponCount => m_attributeWeaponManager.GetWeaponCount() + m_sceneWeaponManager.GetWeaponCount();
        public long MoveSpeed => GetAttributeValue(CharacterAttributeName.MovementSpeed);
        [SerializeField] private GameObject _armLeft;
        [SerializeField] private GameObject _armRight;

        public List<ConfAssetBuildingData> Buildings => m_confCharacter.m_mustBuilding;
        public int RoleId => m_confCharacter.m_id;
        public RaceType Race => m_confCharacter.m_raceType;

        private PlayerStateMachine m_stateMachine;

        public bool Invincible => m_invincible;

        public long Exp => _curExp;
        private long _curExp;

        private void Awake()
        {
            // Both components are fetched once here and assumed present; Die and Relife use the
            // state machine directly.
            m_collider2D = GetComponent<Collider2D>();
            m_stateMachine = GetComponent<PlayerStateMachine>();
        }

        private void Start()
        {
            // LoadData runs first so that equipment and config effects are already applied when
            // HpMax and MaxMana are read to fill health and mana.
            LoadData();
            m_hp = GetAttributeValue(CharacterAttributeName.HpMax);
            m_mp = GetAttributeValue(CharacterAttributeName.MaxMana);
            PersistentSingleton<GameManager>.Instance.UIManager.PanelGamePlay.m_hpBar.Initialize(m_hp,
                GetAttributeValue(CharacterAttributeName.HpMax));
        }

        protected override void OnEnable()
        {
            // The mana regeneration coroutine runs only while the component is enabled; OnDisable
            // stops this handle. Each enable starts a fresh coroutine.
            m_regenCoroutine = StartCoroutine(RegenerateMana());
            base.OnEnable();
            // Six handlers are subscribed here, and OnDisable removes the same six, so a disabled
            // player no longer recalculates on these events.
            GameEvent.UseEquip += OnUseEquip;
            GameEvent.OnSceneWeaponAdd += OnSceneWeaponAdd;
            GameEvent.OnAttributeWeaponAdd += OnAttributeWeaponAdd;
            GameEvent.OnPopulationChanged += OnPopulationChanged;
            GameEvent.OnSceneBuildingCountChange += OnSceneBuildingCountChange;
            GameEvent.OnSelectPassiveSkill += OnSelectPassiveSkill;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            GameEvent.UseEquip -= OnUseEquip;
            GameEvent.OnSceneBuildingCountChange -= OnSceneBuildingCountChange;
            GameEvent.OnSceneWeaponAdd -= OnSceneWeaponAdd;
            GameEvent.OnAttributeWeaponAdd -= OnAttributeWeaponAdd;
            GameEvent.OnPopulationChanged -= OnPopulationChanged;
            GameEvent.OnSelectPassiveSkill -= OnSelectPassiveSkill;
            StopCoroutine(m_regenCoroutine);
        }

        private void OnSelectPassiveSkill()
        {
            // This handler and the four below it ignore their arguments and simply rebuild effect
            // attributes from current state.
            CalcEffectAttributes();
        }

        private void OnSceneBuildingCountChange()
        {
            CalcEffectAttributes();
        }

        private void OnPopulationChanged(int value)
        {
            CalcEffectAttributes();
        }

        private void OnSceneWeaponAdd(SceneWeaponHolder holder)
        {
            CalcEffectAttributes();
        }

        private void OnAttributeWeaponAdd(AttributeWeaponHolder holder)
        {
            CalcEffectAttributes();
        }

        private void OnUseEquip(EquipItem equipItem, EquipPos pos)
        {
            // The requested slot is discarded: pos is passed as None and force as true, so
            // GetEquipPos picks the slot and the equip manager is told to force it.
            EquipItem(equipItem, EquipPos.None, true);
        }

        public override bool UnequipItem(EquipPos pos)
        {
            // Attributes are recalculated only when the equip manager reports that something was
            // actually removed.
            bool res = m_equipManager.UnequipItem(this, pos);
            if (res)
                CalcEffectAttributes();
            return res;
        }

        public override bool EquipItem(Item item, EquipPos pos = EquipPos.None, bool force = false)
        {
            // Items that are not of type Equip are rejected with false and nothing changes.
            if (item.Type == ItemType.Equip)
            {
                // 如果是武器，需要特殊处理
                if (item is SceneWeaponItem)
                {
                    // Scene and attribute weapons bypass the equip slots completely: they are
                    // added to the manager of the player held by PlayerController, and no slot or
                    // attribute recalculation is involved here.
                    PersistentSingleton<PlayerController>.Instance.Player.AddSceneWeapon(
                        item.m_config as ConfAssetSceneWeapon);
                    item.OnEquip(0, this);
                    return true;
                }
                else if (item is AttributeWeaponItem)
                {
                    PersistentSingleton<PlayerController>.Instance.Player.AddAttributeWeapon(
                        item.m_config as ConfAssetAttributeWeapon);
                    item.OnEquip(0, this);
                    return true;
                }

                // With no explicit slot, GetEquipPos chooses one, for example the first free arm
                // for a one-handed weapon.
                if (pos == EquipPos.None)
                {
                    pos = GetEquipPos(item as EquipItem);
                }

                if (pos == EquipPos.None)
                {
                    Debug.LogWarning($"装备失败 没有位置{item.m_config.Name}");
                    return false;
                }

                // Recalculation and the equip-change event happen only on success; a failed equip
                // leaves attributes untouched and returns false.
                if (m_equipManager.EquipItem(this, item as EquipItem, pos, force))
                {
                    CalcEffectAttributes();
                    GameEvent.OnEquipChange.Invoke(item as EquipItem);
                    return true;
                }

                Debug.Log("装备失败");

                return false;
            }

            return false;
        }

        public string GetPlayerSaveFileName()
        {
            return SaveFile;
        }

        public void SetCharacterConfig(ConfAssetCharacter conf)
        {
            m_confCharacter = conf;
        }

        private void LoadData()
        {
            // The config set in the inspector or through SetCharacterConfig is replaced by the
            // GameManager's selected character. The object is then renamed, for example to
            // "Player3" for id 3.
            m_confCharacter = PersistentSingleton<GameManager>.Instance.GetSelectedCharacter();
            gameObject.name = SaveFile + m_confCharacter.m_id.ToString();
            // Effects from the config, level, weapons, passive skills and equipment are cast
            // before any item is equipped below.
            AddConfigEffect();
            var saveData = PersistentSingleton<GameManager>.Instance.SaveData;
            // Mother ships are restored on both the fresh and the saved path; an entry with no
            // matching config is logged and skipped.
            for (int i = 0; i < saveData.matherShips.Count; i++)
            {
                var conf =
                    PersistentSingleton<GameManager>.Instance.GetConfAssetMotherShip(saveData.matherShips[i].id);
                if (conf == null)
                {
                    Debug.LogError(string.Format("找不到母舰配置{0}", saveData.matherShips[i].id));
                    continue;
                }

                PersistentSingleton<GameManager>.Instance.InventoryManager.AddMatherShip(conf);
            }


            // An empty or missing saved inventory counts as a new game: default gear is equipped,
            // Equip-type starting items are added, the result is saved at once, and the loaded
            // event fires before returning.
            if (saveData.inventoryItems == null || saveData.inventoryItems.Count == 0)
            {
                AddDefaultEquip();
                foreach (var conf in m_confCharacter.m_initItems)
                {
                    if (conf.Type == ItemType.Equip)
                    {
                        PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(conf);
                    }
                }

                PersistentSingleton<GameManager>.Instance.Save();
                GameEvent.OnPlayerDataLoaded.Invoke();
                return;
            }

            // The inventory is cleared before rebuilding so that saved items are not added on top
            // of existing ones.
            PersistentSingleton<GameManager>.Instance.InventoryManager.ClearAll();
            foreach (var item in saveData.inventoryItems)
            {
                // Only Equip-type entries are restored, and Face equipment is skipped. Every other
                // saved entry is dropped from the rebuilt inventory.
                if (item.itemType == ItemType.Equip)
                {
                    if (item.equipType == EquipType.EquipWeapon)
                    {
                        // Unlike the branch below, the weapon is added to the inventory before its
                        // saved attributes are copied in, and its config is not checked for null.
                        EquipWeaponItem weapon = new EquipWeaponItem(
                            PersistentSingleton<GameManager>.Instance.GetConfAssetEquipWeapon(item.id));
                        PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(weapon);

                        // Saved attribute lists replace the item's own only when they are
                        // non-empty; otherwise the item keeps what its constructor gave it.
                        if (item.attributes.m_list.Count > 0)
                        {
                            weapon.m_attributes = item.attributes;
                        }

                        if (item.randomAttributes.m_list.Count > 0)
                        {
                            weapon.m_randomAttributes = item.randomAttributes;
                        }

                        if (item.isEquipped)
                        {
                            // Equipping comes after the saved attributes are assigned above, so
                            // the effect recalculation in EquipItem counts them.
                            EquipItem(weapon, (EquipPos)item.bagIndex, false);
                        }
                    }
                    else if (item.equipType != EquipType.Face)
                    {
                        var conf = PersistentSingleton<GameManager>.Instance.GetEquipConfig(item.id);
                        if (conf == null)
                        {
                            Debug.LogError("找不到装备配置" + item.id.ToString());
                            continue;
                        }

                        EquipItem newEquip = new EquipItem(conf);
                        if (item.attributes.m_list.Count > 0)
                        {
                            newEquip.m_attributes = item.attributes;
                        }

                        if (item.randomAttributes.m_list.Count > 0)
                        {
                            newEquip.m_randomAttributes = item.randomAttributes;
                        }

                        PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(newEquip);
                        if (item.isEquipped)
                        {
                            // The saved bagIndex is read as the equip slot, and force is false, so
                            // a slot conflict makes this equip fail quietly.
                            EquipItem(newEquip, (EquipPos)item.bagIndex, false);
                        }
                    }
                }
            }

            GameEvent.OnPlayerDataLoaded.Invoke();
        }

        private void AddDefaultEquip()
        {
            // Each slot is equipped in this fixed order with no explicit slot and no force; empty
            // config entries are skipped by the null checks in AddAndEquip and AddAndEquipWeapon.
            AddAndEquip(m_confCharacter.m_equipHair);
            AddAndEquip(m_confCharacter.m_equipFace);
            AddAndEquip(m_confCharacter.m_equipBody);
            AddAndEquip(m_confCharacter.m_equipArm);
            AddAndEquip(m_confCharacter.m_equipLeg);
            AddAndEquip(m_confCharacter.m_equipShoe);
            AddAndEquipWeapon(m_confCharacter.m_equipWeapon);
        }

        public void AddAndEquip(ConfAssetEquip config)
        {
            if (config == null)
            {
                return;
            }

            // The item goes into the inventory before it is equipped, so it stays in the inventory
            // even if EquipItem fails.
            EquipItem item = new EquipItem(config);
            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(item);
            EquipItem(item);
        }

        public void AddAndEquipWeapon(ConfAssetEquipWeapon config)
        {
            if (config == null)
            {
                return;
            }

            EquipWeaponItem item = new EquipWeaponItem(config);
            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(item);
            EquipItem(item);
        }

        /// <summary>
        /// Base character, level, attribute weapon, passive skill and equipment effects are cast once at load.
        /// Later changes recalculate through CalcEffectAttributes.
        /// </summary>
        private void AddConfigEffect()
        {
            // 图鉴中角色的属性
            EffectConfigCharacter confEffect = new EffectConfigCharacter(m_confCharacter);
            confEffect.CastTo(this);

            // 角色等级属性
            EffectRoleLevel levelEffect = new EffectRoleLevel(m_confCharacter.m_levelupTable);
            levelEffect.CastTo(this);

            EffectAttributeWeapon attributeWeaponEffect = new EffectAttributeWeapon();
            attributeWeaponEffect.CastTo(this);

            EffectPassiveSkill passiveSkillEffect = new EffectPassiveSkill();
            passiveSkillEffect.CastTo(this);

            new EffectEquip().CastTo(this);
        }

        public void AddGameEffect(ConfAssetGameEffect effect)
        {
            // Only these four effect types are handled; any other type is ignored without a
            // warning.
            switch (effect.m_type)
            {
                case GameEffectType.BuildingCount:
                {
                    EffectBuildingCount gameEffect = new EffectBuildingCount(effect);
                    gameEffect.CastTo(this);
                    break;
                }
                case GameEffectType.Population:
                {
                    EffectPopulation gameEffect = new EffectPopulation(effect);
                    gameEffect.CastTo(this);
                    break;
                }
                case GameEffectType.PlayerLevel:
                {
                    EffectPlayerLevel gameEffect = new EffectPlayerLevel(effect);
                    gameEffect.CastTo(this);
                    break;
                }
                case GameEffectType.WeaponCount:
                {
                    EffectWeaponCount gameEffect = new EffectWeaponCount(effect);
                    gameEffect.CastTo(this);
                    break;
                }
            }
        }

        /// <summary>
        /// 经验值提升
        /// </summary>
        public void AddExp(int exp)
        {
            // Experience is added and the event raised before the level check, so listeners see
            // the raw total.
            _curExp += exp;
            GameEvent.OnExpChange.Invoke();

            // When no row exists for the next level, experience keeps accumulating and no level-up
            // happens.
            var conf = PersistentSingleton<GameManager>.Instance.GetRowPlayerLevel(m_level + 1);
            if (conf == null)
            {
                return;
            }

            // At most one level is gained per call, and the surplus carries over. For example,
            // with 250 exp against a 100 threshold, the level rises once and 150 remains; a
            // further level-up waits for the next AddExp call.
            if (_curExp >= conf.m_exp)
            {
                m_level++;
                _curExp -= conf.m_exp;
                CalcEffectAttributes();
                GameEvent.OnLevelUp.Invoke();
            }
        }

        /// <summary>
        /// Started after each damaging hit; during m_invincibleTime seconds TakeDamage ignores all
        /// damage.
        /// </summary>
        IEnumerator InvincibleCoroutine()
        {
            m_invincible = true;
            yield return new WaitForSeconds(m_invincibleTime);
            m_invincible = false;
        }

        private void DestroyShield()
        {
            foreach (var shield in m_magicShield)
            {
                Destroy(shield);
            }

            m_magicShield.Clear();
        }

        public override void TakeDamage(long damage, Vector3 hitPoint, Vector2 hitDirection)
        {
            // The guards run in this order: god mode, invincibility, a passed level, then death.
            // Any one of them drops the hit completely, so no shield cost, effects or
            // invincibility follow.
            if (IsGodMod)
            {
                return;
            }

            if (m_invincible)
            {
                return;
            }

            if (SingletonMonoBehaviour<LevelManager>.Instance.IsPassed)
            {
                return;
            }

            if (IsDead())
            {
                return;
            }

            // While any shield exists, each damage point costs _shieldParam mana. If mana covers
            // the whole hit, the hit is fully absorbed and the method returns before health is
            // touched.
            if (m_magicShield.Count > 0)
            {
                long remainMp = m_mp - damage * _shieldParam;
                // The MP threshold prefab is chosen here from mana as it was before this hit,
                // because m_mp is updated only afterwards.
                TriggerMPPrefab();
                if (remainMp <= 0)
                {
                    // Integer division sets how much damage the remaining mana can absorb. With 35
                    // mana, a factor of 10 and 5 damage: remainMp is -15, 3 damage is absorbed, 2
                    // reaches health, mana becomes 0 and the shield is removed.
                    long absorbedDamage = m_mp / _shieldParam;
                    damage -= absorbedDamage;
                    m_mp = 0;
                    DestroyShield();
                    // Mana changes are reported under the MaxMana attribute name, with current and
                    // maximum values, here and in every other mana update.
                    GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.MaxMana, m_mp,
                        GetAttributeValue(CharacterAttributeName.MaxMana));
                }
                else
                {
                    m_mp = remainMp;
                    GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.MaxMana, m_mp,
                        GetAttributeValue(CharacterAttributeName.MaxMana));
                    return;
                }
            }

            // Health damage, the HP threshold prefab check on post-hit health, the HP event,
            // invincibility and the hit prefab all run only for damage that gets past the shield.
            base.TakeDamage(damage, hitPoint, hitDirection);
            TriggerHPPrefab();
            GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.HpMax, m_hp,
                GetAttributeValue(CharacterAttributeName.HpMax));
            StartCoroutine(InvincibleCoroutine());
            m_attributeWeaponManager.TriggerHitPrefab(hitPoint);
        }

        public override void AddHp(long hp)
        {
            base.AddHp(hp);
            GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.HpMax, m_hp,
                GetAttributeValue(CharacterAttributeName.HpMax));
        }

        public override void Die()
        {
            // Death plays a random death sound and releases the death effect from the pool if one
            // is set. It then moves the state machine to Defeated and raises the player-dead
            // event.
            PersistentSingleton<GameManager>.Instance.AudioManager.PlayRandomSFX(deathSFX);
            if (deathVFX != null)
                PoolManager.Release(deathVFX, transform.position);
            m_stateMachine.SwitchState(typeof(PlayerState_Defeated));
            var sceneName = SceneManager.GetActiveScene().name;
            Debug.Log("玩家死亡场景名称：" + sceneName);
            GameEvent.OnPlayerDead.Invoke();
        }

        public void TriggerMagicShield()
        {
            // Acts as a toggle: an existing shield is removed with no mana cost, otherwise
            // ShowMagicShield tries to create one.
            if (m_magicShield.Count > 0)
            {
                DestroyShield();
            }
            else
            {
                ShowMagicShield();
            }
        }

        /// <summary>
        /// 魔法盾
        /// </summary>
        public void ShowMagicShield()
        {
            if (m_magicShield.Count > 0)
            {
                return;
            }

            // A shield cannot be raised with no mana, which keeps the absorption math in
            // TakeDamage from starting at zero.
            if (m_mp <= 0)
            {
                return;
            }


            GetMagicShield();
        }

        private void GetMagicShield()
        {
            // The attribute weapon manager receives the shield list before the prefab instance is
            // added, so it may put its own objects into it; DestroyShield later removes them all
            // together.
            m_attributeWeaponManager.TriggerShieldPrefab(transform, m_magicShield);
            m_magicShield.Add(Instantiate(m_magicShieldPrefab, transform));
        }

        /// <summary>
        /// 发射场景武器
        /// </summary>
        public override void Fire()
        {
            // Both the scene weapons and the equipped hand weapons fire on each call.
            m_sceneWeaponManager.Fire(this);
            m_equipWeaponManager.Fire();
        }

        public override void RotationWeapon(float angle)
        {
            base.RotationWeapon(angle);
            // Base rotation covers equipped weapons; scene weapons are rotated separately to the
            // same angle.
            m_sceneWeaponManager.SetRotation(angle);
        }


        public void AddSceneWeapon(ConfAssetSceneWeapon conf)
        {
            m_sceneWeaponManager.AddWeapon(conf, this);
        }

        public void AddAttributeWeapon(ConfAssetAttributeWeapon conf)
        {
            m_attributeWeaponManager.AddWeapon(conf, this);
        }

        public string GetDashStateName()
        {
            return m_attributeWeaponManager.GetDashStateName();
        }

        public long GetAttributeWeaponAttributeValue(CharacterAttributeName name)
        {
            return m_attributeWeaponManager.GetAttributeWeaponAttributeValue(name);
        }

        public List<SceneWeaponHolder> GetSceneWeaponHolders()
        {
            return m_sceneWeaponManager.GetHolders();
        }

        public List<AttributeWeaponHolder> GetAttributeWeaponHolders()
        {
            return m_attributeWeaponManager.GetHolders();
        }

        /// <summary>
        /// Weapons choose between the arm slots; every other item uses the base slot rule.
        /// </summary>
        public override EquipPos GetEquipPos(EquipItem item)
        {
            if (item is EquipWeaponItem)
            {
                var leftItem = m_equipManager.GetEquipItem(EquipPos.LeftArm);
                var rightItem = m_equipManager.GetEquipItem(EquipPos.RightArm);

                // If the left arm holds a two-handed weapon, any new weapon targets the left slot
                // and so replaces it.
                if (leftItem is EquipWeaponItem left && left.EquipWeaponConfig.m_handType == HandType.Two)
                {
                    return EquipPos.LeftArm;
                }

                // A one-handed weapon takes the first free slot, left before right. If both are
                // taken it falls through to the left slot.
                if ((item as EquipWeaponItem).EquipWeaponConfig.m_handType == HandType.One)
                {
                    if (leftItem == null)
                    {
                        return EquipPos.LeftArm;
                    }

                    if (rightItem == null)
                    {
                        return EquipPos.RightArm;
                    }
                }

                return EquipPos.LeftArm;
            }

            return base.GetEquipPos(item);
        }

        public void HideWeapon()
        {
            m_sceneWeaponManager.HideWeapon();
            m_equipWeaponManager.HideWeapon();
        }

        public void ShowWeapon()
        {
            m_sceneWeaponManager.ShowWeapon();
            m_equipWeaponManager.ShowWeapon();
        }

        bool m_isMPTriggerCooldown = false;


        /// <summary>
        /// While this runs, TriggerMPPrefab does nothing, so one threshold prefab cannot spawn
        /// again within the cooldown from its own config.
        /// </summary>
        IEnumerator MPTriggerCooldownCoroutine(float cd)
        {
            m_isMPTriggerCooldown = true;
            yield return new WaitForSeconds(cd);
            m_isMPTriggerCooldown = false;
        }

        private void TriggerMPPrefab()
        {
            if (m_isMPTriggerCooldown)
            {
                return;
            }

            // The manager picks a prefab config for the current mana; null means no threshold
            // applies and no cooldown starts.
            var conf = m_attributeWeaponManager.GetTriggerMPThresholdPrefab(m_mp);
            if (conf == null)
            {
                return;
            }

            StartCoroutine(MPTriggerCooldownCoroutine(conf.cooldown));
            Instantiate(conf.prefab, transform.position, Quaternion.identity);
        }

        private bool m_isHPTriggerCooldown = false;

        IEnumerator HPTriggerCooldownCoroutine(float cd)
        {
            m_isHPTriggerCooldown = true;
            yield return new WaitForSeconds(cd);
            m_isHPTriggerCooldown = false;
        }

        private void TriggerHPPrefab()
        {
            if (m_isHPTriggerCooldown)
            {
                return;
            }

            // Reads health after base damage has been applied, so the threshold reflects the
            // post-hit value.
            var conf = m_attributeWeaponManager.GetTriggerHPThresholdPrefab(m_hp);
            if (conf == null)
            {
                return;
            }

            StartCoroutine(HPTriggerCooldownCoroutine(conf.cooldown));
            Instantiate(conf.prefab, transform.position, Quaternion.identity);
        }

        public override bool SubMP(long value)
        {
            // When the base subtraction fails, no prefab or event fires and false is returned.
            if (!base.SubMP(value))
            {
                return false;
            }

            TriggerMPPrefab();
            GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.MaxMana, m_mp,
                GetAttributeValue(CharacterAttributeName.MaxMana));
            return true;
        }

        WaitForSeconds m_waitRegenerateMana;

        IEnumerator RegenerateMana()
        {
            // One cached WaitForSeconds is reused for every one-second tick.
            m_waitRegenerateMana = new WaitForSeconds(1f);
            while (true)
            {
                long maxMp = GetAttributeValue(CharacterAttributeName.MaxMana);
                // Regeneration is skipped while dead or full. After adding ManaRegenRate the value
                // is clamped, so 95 of 100 with a rate of 10 becomes 100.
                if (m_mp < maxMp && !IsDead())
                {
                    m_mp += GetAttributeValue(CharacterAttributeName.ManaRegenRate);
                    m_mp = Math.Min(m_mp, maxMp);
                    GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.MaxMana, m_mp,
                        GetAttributeValue(CharacterAttributeName.MaxMana));
                }

                yield return m_waitRegenerateMana;
            }
        }

        public void Relife()
        {
            // Health and mana are refilled to their current maximums, each reported with an event,
            // before returning to Idle.
            m_hp = GetAttributeValue(CharacterAttributeName.HpMax);
            GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.HpMax, m_hp,
                GetAttributeValue(CharacterAttributeName.HpMax));
            m_mp = GetAttributeValue(CharacterAttributeName.MaxMana);
            GameEvent.OnPlayerAttributeChanged.Invoke(CharacterAttributeName.MaxMana, m_mp,
                GetAttributeValue(CharacterAttributeName.MaxMana));
            m_stateMachine.SwitchState(typeof(PlayerState_Idle));
        }

        public bool IsSceneWeaponFull()
        {
            return m_sceneWeaponManager.GetWeaponCount() >= SceneWeaponManager.MAX_WEAPON_COUNT;
        }

        public bool IsAttributeWeaponFull()
        {
            // The attribute weapon cap is a fixed 16, while scene weapons use the
            // SceneWeaponManager constant.
            return m_attributeWeaponManager.GetWeaponCount() >= 16;
        }

        public override void TriggerPrefab(Vector3 hitPoint, DamageType damageType)
        {
            m_attributeWeaponManager.TriggerPrefab(hitPoint, damageType);
        }

        public void TriggerRollPrefab()
        {
            m_attributeWeaponManager.TriggerRollPrefab(transform.position);
        }

        /// <summary>
        /// 清理关卡
        /// </summary>
        public void ClearLevel()
        {
            // Level and experience are reset and attributes recalculated before health and mana
            // are refilled, so the refill uses level-1 maximums.
            m_level = 1;
            _curExp = 0;
            CalcEffectAttributes();
            GameEvent.OnLevelUp.Invoke();
            GameEvent.OnExpChange.Invoke();
            m_hp = GetAttributeValue(CharacterAttributeName.HpMax);
            m_mp = GetAttributeValue(CharacterAttributeName.MaxMana);
            PersistentSingleton<GameManager>.Instance.UIManager.PanelGamePlay.m_hpBar.Initialize(m_hp,
                GetAttributeValue(CharacterAttributeName.HpMax));
        }

        /// <summary>
        /// 清理武器
        /// </summary>
        public void ClearWeapon()
        {
            // Follow skills are destroyed and the list is cleared, so ClearWeapon can be called
            // again safely with no stale references.
            foreach (var skill in _followSkillList)
            {
                Destroy(skill);
            }

            _followSkillList.Clear();
            // Both managers are cleared after the follow skills; weapon counts read through
            // WeaponCount drop to zero only if each manager's Clear empties it.
            m_sceneWeaponManager.Clear();
            m_attributeWeaponManager.Clear();
        }

        public override CharacterType GetCharacterType()
        {
            return CharacterType.Player;
        }

        public override bool AddEquipWeapon(ConfAssetEquipWeapon config, EquipPos pos)
        {
            // Arm visibility changes only when the base call reports that the weapon was added.
            if (!base.AddEquipWeapon(config, pos))
            {
                return false;
            }

            // A two-handed weapon hides both arm objects. A one-handed one hides only the left
            // arm.
            if (config.m_handType == HandType.Two)
            {
                _armLeft.gameObject.SetActive(false);
                _armRight.gameObject.SetActive(false);
            }
            else if (config.m_handType == HandType.One)
            {
                _armLeft.gameObject.SetActive(false);
            }

            return true;
        }

        public override bool RemoveEquipWeapon(EquipPos pos)
        {
            if (!base.RemoveEquipWeapon(pos))
            {
                return false;
            }

            // Both arms are shown again whichever slot was emptied, even if the other arm still
            // holds a one-handed weapon.
            _armLeft.gameObject.SetActive(true);
            _armRight.gameObject.SetActive(true);
            return true;
        }
    }
}
