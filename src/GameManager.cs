/*
 * Keeps one persistent GameManager that other code reaches through
 * PersistentSingleton<GameManager>.Instance for config lookups, population counts, ship levels,
 * input switching, scene loads, sound, logging and the player save. Init fetches sibling
 * components first and then loads the save, so the money, inventory and tech managers must sit on
 * the same GameObject. Save gathers inventory, ship, money and tech data from those managers into
 * PlayerSaveData, while LoadData pushes back only Tech money and tech data. The GetRandom methods
 * filter a config list by the player's level and role and pick one entry uniformly. Clear resets
 * per-run state and leaves tech progress alone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CityBuilderCore;
using SplatterSystem;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace ELLEDEX
{
    [AddComponentMenu("ELLEDEX/Scripts/GameManager")]
    public class GameManager : PersistentSingleton<GameManager>
    {
        /// <summary>
        /// Fetched in Init from the same GameObject; the input, time and UI-close helpers below all
        /// go through it.
        /// </summary>
        private PlayerInputControl m_input;

        /// <summary>
        /// Scene key that GameSceneData loads when a GameStart scene starts.
        /// </summary>
        public string m_mainMenu = "MainMenu";
        public string m_gamePlay = "GamePlay";
        /// <summary>
        /// Scene key that GoHome passes to LoadScene.
        /// </summary>
        public string m_home = "Historic3";

        [SerializeField] private SceneLoader m_sceneLoader;
        [SerializeField] private UIManager m_uiManager;
        [SerializeField] private AssetLoader m_assetLoader;
        [SerializeField] private MeshSplatterManager m_meshSplatterManager;
        [SerializeField] private AudioManager m_audioManager;
        /// <summary>
        /// Taken from sibling components in Init rather than serialized, so they stay null until
        /// Init has run.
        /// </summary>
        private MoneyManager m_moneyManager;
        private InventoryManager m_inventoryManager;
        private TechManager _techManager;
        public Sprite SkinHair;
        public Sprite SkinBody;
        public Sprite SkinArm;
        public Sprite SkinLeg;
        public Sprite SkinShoe;
        public ConfAssetPlayerLevel m_confAssetPlayerLevel;
        public ConfAssetBuilding m_confAssetBuilding;
        public ConfAssetCharacterAttributeNameLocal m_confLocalAttribute;
        public ConfAssetRandomAttributeGroups m_confAssetRandomAttributeGroups;

        /// <summary>
        /// Config tables searched by the Get… lookups and the GetRandom… pickers; each lookup
        /// returns the first entry whose id or type matches, or null.
        /// </summary>
        public List<ConfAssetCharacter> m_configCharacters;
        public List<ConfAssetActiveSkill> m_configActiveSkill;
        public List<ConfAssetPassiveSkill> m_configPassiveSkill;
        public List<ConfAssetEquip> m_configEquips;
        public List<ConfAssetEquipWeapon> m_configEquipWeapons;
        public List<ConfAssetSceneWeapon> m_configSceneWeapons;
        public List<ConfAssetItemMotherShip> m_configMotherShips;
        public List<ConfAssetItemShip> m_configShips;
        public List<ConfAssetBuildingData> m_configBuildings;
        public List<ConfAssetAttributeWeapon> m_configAttributeWeapons;
        public List<ConfAssetMoney> m_confMoney;
        public List<ConfAssetItemTechMaterial> m_confTechMaterial;
        public List<ConfAssetGameEffect> m_confGameEffect;
        public GameSystemConf m_systemConf;

        /// <summary>
        /// Created with the manager itself, so it exists before Init; Clear empties it for each new
        /// run.
        /// </summary>
        public PassiveSkillManager m_passiveSkillManager = new PassiveSkillManager();

        /// <summary>
        /// Starting buildings, ships and active skills; ClearInitSkill empties all three lists.
        /// </summary>
        public List<ConfAssetBuildingData> m_initBuilding;
        public List<ConfAssetItemShip> m_initShip;
        public List<ConfAssetActiveSkill> m_initActiveSkill;

        /// <summary>
        /// Holds only upgraded ships: a ship id that is absent counts as level 1, and its first
        /// upgrade stores 2.
        /// </summary>
        private readonly Dictionary<int, int> _shipLevels = new Dictionary<int, int>();
        public LevelDifficulty LevelDifficulty { get; set; } = LevelDifficulty.Easy;
        public MeshSplatterManager MeshSplatterManager => m_meshSplatterManager;
        public TechManager TechManager => _techManager;

        /// <summary>
        /// 进攻人口机制暂时实现
        /// </summary>
        public Score _scorePopulation;

        private int m_selectRoleId;


        // 本地保存普通数值的 PlayerPrefs key
        private const string SelectedCharacterKey = "SelectedCharacterId";
        public int SelectedRoleId => m_selectRoleId;
        public SceneLoader SceneLoader => m_sceneLoader;
        public LogManager LogManager => m_logManager;

        public UIManager UIManager => m_uiManager;

        public AssetLoader AssetLoader => m_assetLoader;

        public PlayerInputControl InputControl => m_input;
        public AudioManager AudioManager => m_audioManager;
        public MoneyManager MoneyManager => m_moneyManager;
        public InventoryManager InventoryManager => m_inventoryManager;

        #region 人口管理

        /// <summary>
        /// Population for the current run; each change raises a GameEvent with the new total, and
        /// Clear sets both back to 0.
        /// </summary>
        private int _unitCapacity;
        private int _unitCount;


        private LogManager m_logManager;

        public int UnitCapacity => _unitCapacity;
        public int UnitCount => _unitCount;

        /// <summary>
        /// 升级飞船
        /// </summary>
        /// <param name="shipId"></param>
        public void UpgradeShip(int shipId)
        {
            if (_shipLevels.ContainsKey(shipId))
            {
                _shipLevels[shipId] += 1;
                return;
            }

            _shipLevels.Add(shipId, 2);
        }

        public int GetShipLevel(int shipId)
        {
            if (_shipLevels.ContainsKey(shipId))
            {
                return _shipLevels[shipId];
            }

            return 1;
        }

        /// <summary>
        /// The count is not checked against the capacity here; callers use IsFullPopulation for
        /// that.
        /// </summary>
        public void AddUnitCount(int count)
        {
            _unitCount += count;
            GameEvent.OnPopulationChanged?.Invoke(_unitCount);
        }

        public void SubUnitCount(int count)
        {
            _unitCount -= count;
            GameEvent.OnPopulationChanged?.Invoke(_unitCount);
        }

        public void AddUnitCapacity(int count)
        {
            _unitCapacity += count;
            GameEvent.OnPopulationCapacityChanged?.Invoke(_unitCapacity);
        }

        public void SubUnitCapacity(int count)
        {
            _unitCapacity -= count;
            GameEvent.OnPopulationCapacityChanged?.Invoke(_unitCapacity);
        }

        /// <summary>
        /// The check is &gt;=, so with capacity 0 and count 0, for example right after Clear, the
        /// population already counts as full until some capacity is added.
        /// </summary>
        public bool IsFullPopulation()
        {
            return _unitCount >= _unitCapacity;
        }

        #endregion

        /// <summary>
        /// The components are fetched before LoadData because it hands money to MoneyManager and
        /// tech data to TechManager. The language is read from PlayerPrefs before anything else so
        /// it is set early. The cursor is hidden only on mobile platforms.
        /// </summary>
        protected override void Init()
        {
            m_steamAchievementManager = GetComponent<SteamAchievementManager>();
            m_logManager = GetComponent<LogManager>();
            m_input = GetComponent<PlayerInputControl>();
            m_moneyManager = GetComponent<MoneyManager>();
            m_inventoryManager = GetComponent<InventoryManager>();
            _techManager = GetComponent<TechManager>();
            m_systemConf.LoadLanguage();
            LoadData();
            if (Application.isMobilePlatform)
            {
                Cursor.visible = false;
            }
            else
            {
                Cursor.visible = true;
            }
        }

        #region 存档

        private SteamAchievementManager m_steamAchievementManager;

        /// <summary>
        /// Name used when LoadData reads the save; Save instead asks SaveSystem for a name built
        /// from the player's own save file name.
        /// </summary>
        public const string SaveFile = "Player";

        private PlayerSaveData _playerSaveData;
        public PlayerSaveData SaveData => _playerSaveData;

        public string GetPlayerSaveFileName()
        {
            return SaveFile;
        }

        /// <summary>
        /// Does nothing while no PlayerController exists. Inventory items are only replaced when
        /// the inventory has some, so an empty inventory keeps the items already held in
        /// _playerSaveData. Mother ships, ships, money and tech data are always overwritten from
        /// their managers before SaveSystem writes the file.
        /// </summary>
        public void Save()
        {
            if (PlayerController.Instance == null)
            {
                return;
            }

            var saveName = SaveSystem.GetSaveFileName(PlayerController.Instance.Player.GetPlayerSaveFileName());
            var inventoryItems = m_inventoryManager.GetSaveData();
            if (inventoryItems.Count > 0)
            {
                _playerSaveData.inventoryItems = inventoryItems;
            }

            _playerSaveData.matherShips = m_inventoryManager.GetMatherShipSaveData();
            _playerSaveData.ships = m_inventoryManager.GetShipSaveData();
            _playerSaveData.moneys = m_moneyManager.GetMoneySaveData();
            _playerSaveData.skillData = _techManager.ConvertToSaveData();
            SaveSystem.Save(saveName, _playerSaveData);
        }

        /// <summary>
        /// Resets the run state and all three managers, builds fresh save data, and writes it
        /// through Save, so nothing reaches disk unless a PlayerController exists.
        /// </summary>
        public void ClearSave()
        {
            Clear();
            m_inventoryManager.ClearAll();
            m_moneyManager.ClearAll();
            _techManager.ClearAll();
            _playerSaveData = new PlayerSaveData();
            _playerSaveData.CreateNewData();
            // Save reads the money from MoneyManager, so the fresh save's Tech money goes there first.
            _playerSaveData.moneys.ForEach(x => m_moneyManager.AddMoney(x.type, x.amount));
            Save();
        }

        /// <summary>
        /// A missing save yields fresh data from CreateNewData. Of the saved money only the Tech
        /// type is added back to MoneyManager, so other money types start from whatever the manager
        /// already holds. Tech data is restored last, from skillData.
        /// </summary>
        private void LoadData()
        {
            var name = GetPlayerSaveFileName();
            _playerSaveData = SaveSystem.Load<PlayerSaveData>(name);
            if (_playerSaveData == null)
            {
                _playerSaveData = new PlayerSaveData();
                _playerSaveData.CreateNewData();
            }

            for (int i = 0; i < _playerSaveData.moneys.Count; i++)
            {
                if (_playerSaveData.moneys[i].type == MoneyType.Tech)
                {
                    Instance.MoneyManager.AddMoney(_playerSaveData.moneys[i].type,
                        _playerSaveData.moneys[i].amount);
                }
            }

            _techManager.ConvertFromSaveData(_playerSaveData.skillData);
        }

        #endregion

        #region 场景加载

        /// <summary>
        /// The whole config object is passed on as the scene key, with the loading panel shown and
        /// no fade.
        /// </summary>
        public IEnumerator ChangeScene(ConfigActionChangeScene config)
        {
            yield return LoadSceneFade(config, true);
        }

        /// <summary>
        /// The loader's coroutine is started on this component and awaited, so a caller that yields
        /// on this resumes only after the scene load finishes.
        /// </summary>
        public IEnumerator LoadSceneFade(object sceneKey, bool showLoadingPanel = false, bool fade = false)
        {
            yield return StartCoroutine(m_sceneLoader.LoadAddressableSceneCoroutine(sceneKey, showLoadingPanel, fade));
        }

        /// <summary>
        /// Only waits for the UIManager fade-out; no scene is loaded here.
        /// </summary>
        public IEnumerator FadeOutScene(object sceneKey)
        {
            yield return UIManager.FadeOut();
        }

        #endregion

        #region 声音

        /// <summary>
        /// Goes through the singleton instance, so it plays on the live manager's AudioManager even
        /// when called on another GameManager.
        /// </summary>
        public void PlayClip(AudioClip clip)
        {
            PersistentSingleton<GameManager>.Instance.AudioManager.PlaySFX(clip);
        }

        #endregion

        #region 日志

        /// <summary>
        /// Static, so it needs the singleton instance and its LogManager to exist already.
        /// </summary>
        public static void DebugLog(string msg)
        {
            PersistentSingleton<GameManager>.Instance.LogManager.DebugLog(msg);
        }

        public static void ErrorLog(string msg)
        {
            PersistentSingleton<GameManager>.Instance.LogManager.ErrorLog(msg);
        }

        #endregion

        #region 获取配置

        /// <summary>
        /// 根据ID获取配置
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ConfAssetMoney GetConfAssetMoney(MoneyType type)
        {
            return m_confMoney.Find(x => x.m_type == type);
        }

        public ConfAssetEquip GetEquipConfig(int id)
        {
            return m_configEquips.Find(x => x.m_id == id);
        }

        public ConfAssetCharacter GetCharacterConfig(int id)
        {
            return m_configCharacters.Find(x => x.m_id == id);
        }

        public ConfAssetEquipWeapon GetConfAssetEquipWeapon(int id)
        {
            return m_configEquipWeapons.Find(x => x.m_id == id);
        }

        public ConfAssetSceneWeapon GetConfAssetSceneWeapon(int id)
        {
            return m_configSceneWeapons.Find(x => x.m_id == id);
        }

        public ConfAssetAttributeWeapon GetConfAssetAttributeWeapon(int id)
        {
            return m_configAttributeWeapons.Find(x => x.m_id == id);
        }

        public ConfAssetItemMotherShip GetConfAssetMotherShip(int id)
        {
            return m_configMotherShips.Find(x => x.m_id == id);
        }

        public ConfAssetItemShip GetConfAssetShip(int id)
        {
            return m_configShips.Find(x => x.m_id == id);
        }

        public ConfAssetActiveSkill GetConfAssetActiveSkill(int id)
        {
            return m_configActiveSkill.Find(x => x.m_id == id);
        }

        public ConfAssetPassiveSkill GetConfAssetPassiveSkill(int id)
        {
            return m_configPassiveSkill.Find(x => x.m_id == id);
        }

        public ConfAssetBuildingData GetConfAssetBuildingData(int id)
        {
            return m_configBuildings.Find(x => x.m_id == id);
        }

        #endregion


        #region 输入

        /// <summary>
        /// UI input runs in dynamic update mode and gameplay input in fixed update mode; each
        /// switch sets both the action map and the update mode together.
        /// </summary>
        public void SwitchUIInput()
        {
            m_input.EnableUIInput();
            m_input.SwitchToDynamicUpdateMode();
        }

        public void SwitchGameInput()
        {
            m_input.EnableGameplayInput();
            m_input.SwitchToFixedUpdateMode();
        }

        /// <summary>
        /// Returns true only when this call paused the game; if timeScale was already 0 it returns
        /// false and changes nothing.
        /// </summary>
        public bool StopTime()
        {
            if (Time.timeScale == 0)
            {
                return false;
            }

            Time.timeScale = 0;
            return true;
        }

        /// <summary>
        /// Always sets timeScale to 1, even if another caller paused first.
        /// </summary>
        public void ResumeTime()
        {
            Time.timeScale = 1;
        }

        #endregion

        #region 场景切换

        /// <summary>
        /// Starts the load without waiting for it, with a fade and no loading panel.
        /// </summary>
        public void LoadScene(object sceneKey)
        {
            StartCoroutine(m_sceneLoader.LoadAddressableSceneCoroutine(sceneKey, false, true));
        }

        public void GoHome()
        {
            LoadScene(m_home);
        }

        #endregion

        #region 事件

        /// <summary>
        /// The handler is removed again in OnDisable, so a disabled manager does not react to scene
        /// loads.
        /// </summary>
        private void OnEnable()
        {
            GameEvent.OnSceneLoaded += OnSceneLoaded;
        }

        private void OnDisable()
        {
            GameEvent.OnSceneLoaded -= OnSceneLoaded;
            // Only the registered singleton instance saves, and only while a player exists, so a
            // second GameManager that is not the instance never writes the save.
            if (PersistentSingleton<GameManager>.Instance == this
                && PlayerController.Instance != null)
            {
                Debug.Log("Game保存数据");
                // 保存数据
                Save();
            }
        }

        /// <summary>
        /// Passes scene changes on to the player when one exists.
        /// </summary>
        private void OnSceneLoaded()
        {
            if (PlayerController.Instance != null)
            {
                PlayerController.Instance.OnSceneChange();
            }
        }

        #endregion

        #region 配置表

        /// <summary>
        /// 玩家等级配置
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public ConfAssetPlayerLevel.Row GetRowPlayerLevel(int level)
        {
            return m_confAssetPlayerLevel.GetRow(level);
        }

        /// <summary>
        /// 根据玩家等级选一个效果
        /// </summary>
        /// <returns></returns>
        public ConfAssetGameEffect GetRandomAssetGameEffect()
        {
            // Effects the player already has are dropped first, so the same effect cannot be drawn
            // twice.
            var newList = new List<ConfAssetGameEffect>();
            foreach (var item in m_confGameEffect)
            {
                if (!PlayerController.Instance.Player.HasEffect(item.m_type))
                {
                    newList.Add(item);
                }
            }

            if (newList.Count == 0)
            {
                Debug.LogError("配置列表为空");
                return null;
            }

            // Expects PlayerController.Instance and its Player to exist; this method does not
            // check them.
            var currentLevel = PlayerController.Instance.Player.Level;

            // Both level bounds are inclusive and a role id of -1 matches every role. Example: at
            // level 5, an effect with minLevel 3, maxLevel 5 and m_roleId -1 qualifies, while one
            // with minLevel 6 does not.
            var candidates = newList.Where(b => b.minLevel <= currentLevel && b.maxLevel >= currentLevel
                                                                           && (b.m_roleId == -1 ||
                                                                               b.m_roleId ==
                                                                               PlayerController.Instance.Player
                                                                                   .RoleId)
            ).ToList();

            if (candidates.Count == 0)
            {
                Debug.LogError(
                    $"没有找到等级 {currentLevel} 对应的ConfAssetGameEffect 配置 角色ID={PlayerController.Instance.Player.RoleId}");
                return null;
            }

            // The integer overload of Random.Range excludes its upper bound, so the index runs
            // from 0 to Count-1.
            int index = Random.Range(0, candidates.Count);
            return candidates[index];
        }

        /// <summary>
        /// 根据等级随机一个飞船
        /// </summary>
        /// <returns></returns>
        public ConfAssetItemShip GetRandomAssetItemShipByLevel()
        {
            var currentLevel = PlayerController.Instance.Player.Level;
            var list = PersistentSingleton<GameManager>.Instance.m_configShips;
            if (list == null || list.Count == 0)
            {
                Debug.LogError("配置列表为空");
                return null;
            }

            var playerRoleId = PlayerController.Instance.Player.RoleId;

            // A null or empty role list counts as open to every role, as does a list containing
            // -1; otherwise the list must contain the player's role id.
            var candidates = list.Where(b => b.minLevel <= currentLevel && b.maxLevel >= currentLevel
                                                                        && ((b.m_roleIdList == null ||
                                                                             b.m_roleIdList.Count == 0)
                                                                            || b.m_roleIdList.Contains(-1) ||
                                                                            b.m_roleIdList.Contains(playerRoleId))).ToList();

            if (candidates.Count == 0)
            {
                Debug.LogError(
                    $"没有找到等级 {currentLevel} 对应的ConfAssetItemShip配置 角色ID={PlayerController.Instance.Player.RoleId}");
                return null;
            }

            int index = Random.Range(0, candidates.Count);
            return candidates[index];
        }


        public ConfAssetSceneWeapon GetRandomSceneWeaponByLevel()
        {
            var currentLevel = PlayerController.Instance.Player.Level;

            var list = PersistentSingleton<GameManager>.Instance.m_configSceneWeapons;
            if (list == null || list.Count == 0)
            {
                Debug.LogError("配置列表为空");
                return null;
            }

            var playerRoleId = PlayerController.Instance.Player.RoleId;

            // Same level and role filter as the ship picker: an empty or null role list, -1, or
            // the player's role id lets an entry through.
            var candidates = list.Where(b => b.minLevel <= currentLevel && b.maxLevel >= currentLevel
                                                                        && ((b.m_roleIdList == null ||
                                                                             b.m_roleIdList.Count == 0)
                                                                            || b.m_roleIdList.Contains(-1) ||
                                                                            b.m_roleIdList.Contains(playerRoleId))).ToList();

            if (candidates.Count == 0)
            {
                Debug.LogError(
                    $"没有找到等级 {currentLevel} 对应的ConfAssetSceneWeapon配置");
                return null;
            }

            int index = Random.Range(0, candidates.Count);
            return candidates[index];
        }

        /// <summary>
        /// 随机一个主动技能
        /// </summary>
        /// <returns></returns>
        public ConfAssetActiveSkill GetRandomActiveSkill()
        {
            var lv = PlayerController.Instance.Player.Level;
            var list = PersistentSingleton<GameManager>.Instance.m_configActiveSkill;
            if (list == null || list.Count == 0)
            {
                Debug.LogError("配置列表为空");
                return null;
            }

            // Skills use m_minLevel and m_maxLevel, both inclusive, and a single role id where -1
            // means any role.
            var candidates = list.Where(b => b.m_minLevel <= lv && b.m_maxLevel >= lv
                                                                && (b.m_roleId == -1 ||
                                                                    b.m_roleId ==
                                                                    PlayerController.Instance.Player.RoleId)).ToList();

            if (candidates.Count == 0)
            {
                Debug.LogError(
                    $"没有找到等级 {lv} 对应的ConfAssetActiveSkill配置 玩家角色ID={PlayerController.Instance.Player.RoleId} ");
                return null;
            }

            int index = Random.Range(0, candidates.Count);
            return candidates[index];
        }

        /// <summary>
        /// 随机一个被动技能
        /// </summary>
        /// <returns></returns>
        public ConfAssetPassiveSkill GetRandomPassiveSkill()
        {
            var lv = PlayerController.Instance.Player.Level;
            var list = m_configPassiveSkill;
            if (list == null || list.Count == 0)
            {
                Debug.LogError("配置列表为空");
                return null;
            }

            var candidates = list.Where(b => b.m_minLevel <= lv && b.m_maxLevel >= lv
                                                                && (b.m_roleId == -1 ||
                                                                    b.m_roleId ==
                                                                    PlayerController.Instance.Player.RoleId)).ToList();
            if (candidates.Count == 0)
            {
                Debug.LogError(
                    $"没有找到等级 {lv} 对应的ConfAssetPassiveSkill配置");
                return null;
            }

            int index = Random.Range(0, candidates.Count);
            return candidates[index];
        }

        public ConfAssetAttributeWeapon GetRandomAttributeWeaponByLevel()
        {
            var currentLevel = PlayerController.Instance.Player.Level;
            var list = PersistentSingleton<GameManager>.Instance.m_configAttributeWeapons;
            if (list == null || list.Count == 0)
            {
                Debug.LogError("配置列表为空");
                return null;
            }

            var playerRoleId = PlayerController.Instance.Player.RoleId;

            // Unlike the ship and building pickers, an empty role list matches nothing here; an
            // entry needs -1 or the player's role id in its list.
            var candidates = list.Where(b => b.minLevel <= currentLevel && b.maxLevel >= currentLevel
                                                                        && ((b.m_roleIdList.Contains(-1))
                                                                            || b.m_roleIdList.Contains(playerRoleId)))
                .ToList();

            if (candidates.Count == 0)
            {
                Debug.LogError(
                    $"没有找到等级 {currentLevel} 对应的ConfAssetAttributeWeapon配置");
                return null;
            }

            int index = Random.Range(0, candidates.Count);
            return candidates[index];
        }

        public ConfAssetBuildingData GetRandomBuildingByLevel()
        {
            var currentLevel = PlayerController.Instance.Player.Level;
            var list = PersistentSingleton<GameManager>.Instance.m_configBuildings;
            if (list == null || list.Count == 0)
            {
                Debug.LogError("建筑配置列表为空");
                return null;
            }

            var playerRoleId = PlayerController.Instance.Player.RoleId;
            // Same level and role filter as the ship picker; an empty or null role list lets an
            // entry through for every role.
            var candidates = list.Where(b => b.minLevel <= currentLevel && b.maxLevel >= currentLevel
                                                                        &&
                                                                        ((b.m_roleIdList == null ||
                                                                          b.m_roleIdList.Count == 0)
                                                                         || b.m_roleIdList.Contains(-1) ||
                                                                         b.m_roleIdList.Contains(playerRoleId))
            ).ToList();

            if (candidates.Count == 0)
            {
                Debug.LogError($"没有找到等级 {currentLevel} 对应的ConfAssetBuildingData配置");
                return null;
            }

            int index = Random.Range(0, candidates.Count);
            return candidates[index];
        }

        /// <summary>
        /// The id comes from PlayerPrefs and falls back to 1 when none was stored; the result is
        /// null if no character config has that id.
        /// </summary>
        public ConfAssetCharacter GetSelectedCharacter()
        {
            var selectedCharacterId = LoadSelectedCharacter();
            var character = GetCharacterConfig(selectedCharacterId);
            return character;
        }

        public void SetCharacterConfig(ConfAssetCharacter conf)
        {
            SaveSelectedCharacter(conf.m_id);
        }

        public void SetCharacterConfig(int id)
        {
            SaveSelectedCharacter(id);
        }

        /// <summary>
        /// Writes to PlayerPrefs at once, separate from the player save file, so the choice
        /// survives even if Save never runs.
        /// </summary>
        public static void SaveSelectedCharacter(int characterId)
        {
            PlayerPrefs.SetInt(SelectedCharacterKey, characterId);
            PlayerPrefs.Save();
        }

        public static int LoadSelectedCharacter(int defaultCharacterId = 1)
        {
            return PlayerPrefs.GetInt(SelectedCharacterKey, defaultCharacterId);
        }

        public ConfAssetGameEffect GetGameEffect(GameEffectType type)
        {
            return m_confGameEffect.Find(x => x.m_type == type);
        }

        #endregion

        #region 对象清空

        /// <summary>
        /// Empties the starting active skills, buildings and ships.
        /// </summary>
        public void ClearInitSkill()
        {
            m_initActiveSkill.Clear();
            m_initBuilding.Clear();
            m_initShip.Clear();
        }

        public void ClearMoney()
        {
            m_moneyManager.Clear();
        }

        /// <summary>
        /// Resets ship levels, inventory, passive skills and money, then population capacity and
        /// count with an event for each, capacity first. Tech progress is not touched here;
        /// ClearSave calls the ClearAll methods for that.
        /// </summary>
        public void Clear()
        {
            _shipLevels.Clear();
            m_inventoryManager.Clear();
            m_passiveSkillManager.Clear();
            m_moneyManager.Clear();
            _unitCapacity = 0;
            GameEvent.OnPopulationCapacityChanged?.Invoke(_unitCapacity);
            _unitCount = 0;
            GameEvent.OnPopulationChanged?.Invoke(_unitCount);
            m_uiManager.Clear();
        }

        #endregion

        /// <summary>
        /// Equip types without a case here get null.
        /// </summary>
        public Sprite GetDefaultSkin(EquipType type)
        {
            switch (type)
            {
                case EquipType.Hair:
                {
                    return SkinHair;
                }
                case EquipType.Arm:
                {
                    return SkinArm;
                }
                case EquipType.Body:
                {
                    return SkinBody;
                }
                case EquipType.Leg:
                {
                    return SkinLeg;
                }
                case EquipType.Shoe:
                {
                    return SkinShoe;
                }
            }

            return null;
        }

        public void AddAchievement(SteamAchievementManager.Achievement type)
        {
            m_steamAchievementManager.AddAchievement(type);
        }

        public bool IsInputGameAction()
        {
            // True while the Gameplay action map is enabled, which SwitchGameInput turns on.
            return m_input.m_playerInputActions.Gameplay.enabled;
        }

        public bool UICloseWasPressedThisFrame()
        {
            return m_input.m_playerInputActions.UIInput.Close.WasPressedThisFrame();
        }
    }
}
