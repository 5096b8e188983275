/*
 * Works as a global message bus: each public static Action field is one message, publishers invoke
 * it and any code subscribes with +=. Most fields start as an empty delegate, so invoking one with
 * no subscribers does nothing instead of throwing. OnSceneLoading and OnSceneLoaded have no
 * initializer and stay null until something subscribes, so callers must null-check them, for
 * example with ?.Invoke. Because these are plain fields and not events, any code can also replace
 * all subscribers with = or raise a message. A static delegate holds its handlers' targets, so
 * objects must unsubscribe before they are destroyed.
 */
using System;
using CityBuilderCore;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 游戏通用采用系统的消息系统
    /// </summary>
    public static class GameEvent
    {
        #region 框架层消息

        /// <summary>
        /// 物品选中的消息
        /// </summary>
        public static Action<Item> OnItemSelected = new Action<Item>(delegate (Item item) { });

        /// <summary>
        /// 商品选中
        /// </summary>
        public static Action<int> OnItemShopSelected = new Action<int>(delegate (int index) { });

        /// <summary>
        /// 使用装备
        /// </summary>
        public static Action<EquipItem, EquipPos> UseEquip = new Action<EquipItem, EquipPos>(delegate (EquipItem equip, EquipPos pos) { });

        /// <summary>
        /// 装备改变
        /// </summary>
        public static Action<EquipItem> OnEquipChange = new Action<EquipItem>(delegate (EquipItem equip) { });

        /// <summary>
        /// 装备移除
        /// </summary>
        public static Action<EquipItem> OnEquipRemove = new Action<EquipItem>(delegate (EquipItem equip) { });

        /// <summary>
        /// 钱改变
        /// </summary>
        public static Action<Money, long> OnMoneyChanged = new Action<Money, long>(delegate (Money money, long amount) { });
        /// <summary>
        /// Has the same signature as OnMoneyChanged but keeps a separate invocation list. Invoking
        /// one never reaches the other's subscribers, so the publisher decides whether to raise one
        /// or both. The empty initial delegate stays in the list, so -= never leaves it null: after
        /// += h and then -= h, only the empty delegate remains. Handlers run synchronously in the
        /// order they subscribed, and an exception in one stops the handlers after it.
        /// </summary>
        public static Action<Money, long> OnMoneyChangedUI = new Action<Money, long>(delegate (Money money, long amount) { });

        /// <summary>
        /// 玩家属性（当前值、最大值）变化：血量与法力
        /// </summary>
        public static Action<CharacterAttributeName, long, long> OnPlayerAttributeChanged = new Action<CharacterAttributeName, long, long>(delegate (CharacterAttributeName attributeName, long currentValue, long maxValue) { });

        /// <summary>
        /// 积分变化
        /// </summary>
        public static Action<int> OnScoreChanged = new Action<int>(delegate { });

        /// <summary>
        /// 场景武器添加消息
        /// </summary>
        public static Action<SceneWeaponHolder> OnSceneWeaponAdd = new Action<SceneWeaponHolder>(delegate { });

        /// <summary>
        /// 场景武器移除
        /// </summary>
        public static Action<SceneWeaponHolder> OnSceneWeaponRemove = new Action<SceneWeaponHolder>(delegate { });

        /// <summary>
        /// 属性武器添加消息
        /// </summary>
        public static Action<AttributeWeaponHolder> OnAttributeWeaponAdd = new Action<AttributeWeaponHolder>(delegate { });

        /// <summary>
        /// 属性武器移除
        /// </summary>
        public static Action<AttributeWeaponHolder> OnAttributeWeaponRemove = new Action<AttributeWeaponHolder>(delegate { });
        #endregion

        #region 游戏关卡之间消息

        /// <summary>
        /// 建造工具启用的消息
        /// </summary>
        public static Action<BaseTool> OnBuildingToolEnable = new Action<BaseTool>(delegate (BaseTool tool) { });

        /// <summary>
        /// 建造工具禁用的消息
        /// </summary>
        public static Action<BaseTool> OnBuildingToolDisable = new Action<BaseTool>(delegate (BaseTool tool) { });

        /// <summary>
        /// 母舰添加消息
        /// </summary>
        public static Action<ConfAssetItemMotherShip> OnMotherShipAdd = new Action<ConfAssetItemMotherShip>(delegate (ConfAssetItemMotherShip item) { });

        /// <summary>
        /// 母舰移除消息
        /// </summary>
        public static Action<ConfAssetItemMotherShip> OnMotherShipRemove = new Action<ConfAssetItemMotherShip>(delegate (ConfAssetItemMotherShip item) { });

        /// <summary>
        /// 战舰添加消息
        /// </summary>
        public static Action<ItemShip> OnShipAdd = new Action<ItemShip>(delegate (ItemShip item) { });

        /// <summary>
        /// 战舰移除消息
        /// </summary>
        public static Action<ItemShip> OnShipRemove = new Action<ItemShip>(delegate (ItemShip item) { });

        /// <summary>
        /// 鼠标移动进按钮门的消息
        /// </summary>
        public static Action<string> OnMouseEnterButtonDoor = new Action<string>(delegate (string name) { });

        /// <summary>
        /// 人口容量变化消息
        /// </summary>
        public static Action<int> OnPopulationCapacityChanged = new Action<int>(delegate (int population) { });

        /// <summary>
        /// 人口变化消息
        /// </summary>
        public static Action<int> OnPopulationChanged = new Action<int>(delegate (int population) { });

        /// <summary>
        /// 玩家存档数据读取完成后发送
        /// </summary>
        public static Action OnPlayerDataLoaded = new Action(() => { });

        /// <summary>
        /// 自定义关卡的消息，一个关卡视情况可能需要复数事件
        /// </summary>
        public static Action<string> OnCustomEvent = new Action<string>(delegate (string name) { });

        /// <summary>
        /// 升级事件
        /// </summary>
        public static Action OnLevelUp = new Action(() => { });

        /// <summary>
        /// 创建工厂
        /// </summary>
        public static Action<UnitFactory> OnUnitFactoryBuild = new Action<UnitFactory>(delegate (UnitFactory factory) { });

        /// <summary>
        /// 销毁工厂
        /// </summary>
        public static Action<UnitFactory> OnUnitFactoryDestroy = new Action<UnitFactory>(delegate (UnitFactory factory) { });

        /// <summary>
        /// 建造建筑
        /// </summary>
        public static Action<SceneBuilding> OnSceneBuildingBuild = new Action<SceneBuilding>(delegate (SceneBuilding building) { });

        /// <summary>
        /// 销毁建筑
        /// </summary>
        public static Action<SceneBuilding> OnSceneBuildingDestroy = new Action<SceneBuilding>(delegate (SceneBuilding building) { });

        /// <summary>
        /// 已经建筑数量发生了变化
        /// </summary>
        public static Action OnSceneBuildingCountChange = new Action(() => { });

        /// <summary>
        /// Carries no value, so handlers must read the current experience themselves when it fires.
        /// Its empty initializer means raising it with no subscribers is a no-op, unlike the
        /// uninitialized scene-loading messages below.
        /// </summary>
        public static Action OnExpChange = new Action(() => { });

        /// <summary>
        /// 建筑解锁
        /// </summary>
        public static Action<ConfAssetBuildingData> OnUnLockBuilding = new Action<ConfAssetBuildingData>(delegate (ConfAssetBuildingData building)  { });

        /// <summary>
        /// 建筑创建
        /// </summary>
        public static Action<int> OnBuildingCreate = new Action<int>(delegate (int id)  { });

        /// <summary>
        /// 道路创建
        /// </summary>
        public static Action<Road> OnRoadCreate = new Action<Road>(delegate (Road road) { });

        /// <summary>
        /// 选择主动技能
        /// </summary>
        public static Action<ConfAssetActiveSkill> OnSelectActiveSkill = new Action<ConfAssetActiveSkill>(delegate (ConfAssetActiveSkill config) { });

        /// <summary>
        /// 建造主动技能
        /// </summary>
        public static Action<ActiveSkill, bool> OnBuildingActiveSkill = new Action<ActiveSkill, bool>(delegate (ActiveSkill skill, bool isAdd) { });

        /// <summary>
        /// 选择被动技能
        /// </summary>
        public static Action OnSelectPassiveSkill = new Action(() => { });

        /// <summary>
        /// 选择buff
        /// </summary>
        public static Action<ConfAssetGameEffect> OnSelectGameEffect = new Action<ConfAssetGameEffect>(delegate (ConfAssetGameEffect config) { });

        /// <summary>
        /// 生成战舰
        /// </summary>
        public static Action<float, ItemShip> OnSpawnUnit = new Action<float, ItemShip>(delegate (float cd, ItemShip item) { });

        /// <summary>
        /// 重启游戏
        /// </summary>
        public static Action OnRestart = new Action(() => { });

        /// <summary>
        /// 改变语言
        /// </summary>
        public static Action OnChangeLanguage = new Action(() => { });

        /// <summary>
        /// 敌人死亡
        /// </summary>
        public static Action<CharacterType> OnEnemyDead = new Action<CharacterType>(delegate (CharacterType type) { });

        /// <summary>
        /// 技能升级
        /// </summary>
        public static Action<UIGridSkillSelect.SkillType, int, int> OnTechUpgrade = new Action<UIGridSkillSelect.SkillType, int, int>(delegate(UIGridSkillSelect.SkillType type, int id, int level) { });

        /// <summary>
        /// 个人攻城结算
        /// </summary>
        public static Action<int> OnTotalScore = new Action<int>(delegate (int score) { });

        /// <summary>
        /// 角色选中
        /// </summary>
        public static Action OnRoleSelected = new Action(() => { });

        /// <summary>
        /// 杀怪掉落
        /// </summary>
        public static Action<ShowByKillMonster.Item> OnShowByKillMonster = new Action<ShowByKillMonster.Item>(delegate (ShowByKillMonster.Item item) { });

        /// <summary>
        /// 玩家死亡
        /// </summary>
        public static Action OnPlayerDead = new Action(() => { });

        /// <summary>
        /// 关卡任务成功
        /// </summary>
        public static Action<int> OnLevelTaskComplete = new Action<int>(delegate (int taskId) { });

        /// <summary>
        /// 关卡通过
        /// </summary>
        public static Action<LevelPassMask, RaceType> OnLevelPassed = new Action<LevelPassMask, RaceType>(delegate (LevelPassMask levelName, RaceType raceType) { });

        /// <summary>
        /// 刷新商店
        /// </summary>
        public static Action OnRefreshShop = new Action(() => { });

        /// <summary>
        /// 主场景数据加载完成
        /// </summary>
        public static Action<bool> OnHomeLoadComplete = new Action<bool>(delegate (bool success) { });

        /// <summary>
        /// 建筑底板
        /// </summary>
        public static Action<bool> OnBuildingBase = new Action<bool>(delegate (bool enable) { });

        /// <summary>
        /// 加载场景
        /// </summary>
        public static Action<float> OnSceneLoading;

        /// <summary>
        /// 加载场景成功
        /// </summary>
        public static Action OnSceneLoaded;

        #endregion
    }
}
