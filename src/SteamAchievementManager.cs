/*
 * Tracks progress toward Steam achievements and stats and sends it to Steam. OnEnable subscribes
 * to game events for money, tech upgrades, final score, level passes, player death and building
 * creation. Each handler finds a cached AchievementData, returns if it is already achieved, and
 * otherwise updates a cached stat or unlocks it. Most handlers only set m_bStoreStats, and Update
 * then writes the four cached stats and calls StoreStats. The cache is loaded from Steam in
 * OnEnable and reloaded by the stats-received callback, which the stored callback also triggers
 * when a stat fails validation.
 */
using System.Collections.Generic;
using ELLEDEX;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SteamAchievementManager : MonoBehaviour
{
    /// <summary>
    /// Each member's ToString() is passed to Steam as the API name, so renaming a member changes
    /// which Steam achievement it refers to.
    /// </summary>
    public enum Achievement
    {
        ACH_MONEY_GOLD_10000,       //钱币超过一万
        ACH_TASK_COMPLETE_13, //任务13个完成
        ACH_TECH_BUILDING_41, //建筑41升到十级
        ACH_TOTAL_SCORE_6000, //结算得分6000以上
        ACH_STAR_LORD,             //群星之主
        ACH_IMMORTAL_DEFENSE,      //不破神话
        ACH_GENE_SWARM,            //基因狂潮
        ACH_MACHINE_ASCENSION,     //机械飞升
        ACH_PRIMAL_PLAGUE,         //原初天灾
        ACH_SUPREME_WILL,          //至高意志
        ACH_ERA_REBOOT,            //纪元重启
        ACH_DIMENSION_MASTER,      //维度主宰
        ACH_FLESH_DAWN,            //血肉黎明
        ACH_CRYSTAL_MONUMENT,       // 不朽晶碑
        ACH_BIOHAZARD,     //生化危机
        ACH_GO_HOME_KID,      //回家吧孩子
        ACH_MORTGAGE,    //星际房贷
        ACH_SPACE_MODEL,    //宇宙超模
        ACH_GAMBLER,    //赌徒
        ACH_EMPTY_HAND,    //两手空空
        ACH_EMBRACE_NATURE,    //拥抱大自然
        ACH_CHANGE_RULES,    //识时务者为俊杰
    }

    /// <summary>
    /// Cached local copy of one achievement. m_bAchieved gates every handler, so an unlocked
    /// achievement is never recomputed.
    /// </summary>
    private class AchievementData
    {
        public Achievement m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;

        /// <summary>
        /// Starts as not achieved; LoadStat and OnUserStatsReceived overwrite the flag, name and
        /// description from Steam.
        /// </summary>
        public AchievementData(Achievement achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }
    }

    /// <summary>
    /// 💡 关联种族类型和对应的标记字段
    /// </summary>
    readonly Dictionary<RaceType, string> m_raceStatMap = new Dictionary<RaceType, string>
       {
           { RaceType.Human, "STAT_HUMAN_PASS_MASK" },
           { RaceType.Defense, "STAT_DEFENSE_PASS_MASK" },
           { RaceType.Clone, "STAT_CLONE_PASS_MASK" },
           { RaceType.Machine, "STAT_MACHINE_PASS_MASK" },
           { RaceType.Spore, "STAT_SPORE_PASS_MASK" },
           { RaceType.Energy, "STAT_ENERGY_PASS_MASK" },
           { RaceType.AI, "STAT_AI_PASS_MASK" },
           { RaceType.Psychic, "STAT_PSYCHIC_PASS_MASK" },
           { RaceType.Orc, "STAT_ORC_PASS_MASK" },
           { RaceType.Crystal, "STAT_CRYSTAL_PASS_MASK" }
       };

    /// <summary>
    /// 💡 关联种族类型和需要解锁的成就 ID
    /// </summary>
    readonly Dictionary<RaceType, Achievement> m_raceAchievementMap = new Dictionary<RaceType, Achievement>
       {
           { RaceType.Human, Achievement.ACH_STAR_LORD },
           { RaceType.Defense, Achievement.ACH_IMMORTAL_DEFENSE },
           { RaceType.Clone, Achievement.ACH_GENE_SWARM },
           { RaceType.Machine, Achievement.ACH_MACHINE_ASCENSION },
           { RaceType.Spore, Achievement.ACH_PRIMAL_PLAGUE },
           { RaceType.Energy, Achievement.ACH_SUPREME_WILL },
           { RaceType.AI, Achievement.ACH_ERA_REBOOT },
           { RaceType.Psychic, Achievement.ACH_DIMENSION_MASTER },
           { RaceType.Orc, Achievement.ACH_FLESH_DAWN },
           { RaceType.Crystal,Achievement.ACH_CRYSTAL_MONUMENT }
       };

    // 💡 通关阈值：第 5、11、15 位全部置 1
    private const int TARGET_MASK = (int)(LevelPassMask.LV1_5 | LevelPassMask.LV2_6 | LevelPassMask.LV3_4);

    /// <summary>
    /// Searched in order by GetAchievement, which returns the first entry with a matching ID.
    /// </summary>
    private AchievementData[] m_Achievements = new AchievementData[]
    {
        new AchievementData(Achievement.ACH_MONEY_GOLD_10000, "钱币超过一万", "钱币超过一万"),
        new AchievementData(Achievement.ACH_TASK_COMPLETE_13, "完成任务13个", "完成任务13个"),
        new AchievementData(Achievement.ACH_TECH_BUILDING_41, "建筑41升到十级", "建筑41升到十级"),
        new AchievementData(Achievement.ACH_TOTAL_SCORE_6000, "结算总分数超过6000", "结算总分数超过6000"),
        new AchievementData(Achievement.ACH_STAR_LORD, "群星之主", "以无上的战略与铁腕统一星海"),
        new AchievementData(Achievement.ACH_IMMORTAL_DEFENSE, "不破神话", "承受了末日般的炮火与无尽的狂潮，你的防线依然屹立"),
        new AchievementData(Achievement.ACH_STAR_LORD, "群星之主", "以无上的战略与铁腕统一星海"),
        new AchievementData(Achievement.ACH_IMMORTAL_DEFENSE, "不破神话", "承受了末日般的炮火与无尽的狂潮，你的防线依然屹立"),
        new AchievementData(Achievement.ACH_GENE_SWARM, "基因狂潮", "当无数相同的面孔淹没星辰，个体的界限已然消亡，唯有军团永存"),
        new AchievementData(Achievement.ACH_MACHINE_ASCENSION, "机械飞升", "褪去苦弱的血肉，拥抱冰冷而永恒的钢铁"),
        new AchievementData(Achievement.ACH_PRIMAL_PLAGUE, "原初天灾", "哪怕只是一粒微小的孢子，也足以颠覆整个星系"),
        new AchievementData(Achievement.ACH_SUPREME_WILL, "至高意志", "驱散无垠的黑暗，以绝对纯粹的能量与信仰涤荡宇宙"),
        new AchievementData(Achievement.ACH_ERA_REBOOT, "纪元重启", "跨越了最后一道逻辑锁，算力超越了宇宙的物理极限"),
        new AchievementData(Achievement.ACH_DIMENSION_MASTER, "维度主宰", "思想挣脱了躯壳的束缚，你们以凡人之姿，行使神明之权"),
        new AchievementData(Achievement.ACH_FLESH_DAWN, "血肉黎明", "你们的战吼，让群星为之颤抖"),
          new AchievementData(Achievement.ACH_CRYSTAL_MONUMENT, "不朽晶碑", "将杂乱无章的宇宙，同化为了璀璨、有序且绝对纯净的完美晶体"),
        new AchievementData(Achievement.ACH_BIOHAZARD, "生化危机", "ps：僵尸吃掉了你的大脑"),
        new AchievementData(Achievement.ACH_GO_HOME_KID, "回家吧孩子", "外面的纷纷扰扰不适合你"),
        new AchievementData(Achievement.ACH_MORTGAGE, "星际房贷", "接下来该操心这颗星球的物业费了"),
        new AchievementData(Achievement.ACH_SPACE_MODEL, "宇宙超模", "活着不重要，好看才重要"),
        new AchievementData(Achievement.ACH_GAMBLER, "赌徒", "刚才那批货太垃圾了，下一次刷新绝对有极品"),
        new AchievementData(Achievement.ACH_EMPTY_HAND, "两手空空", "真正的星际领主不需要那些碍事的铁疙瘩"),
        new AchievementData(Achievement.ACH_EMBRACE_NATURE, "拥抱大自然", "你的躯体已成功融入当地的生态循环系统"),
        new AchievementData(Achievement.ACH_CHANGE_RULES, "识时务者为俊杰", "适时地修改一下宇宙法则才是成熟指挥官的表现")
    };
    /// <summary>
    /// Steam stat API names, used both when reading into and writing from the four int fields
    /// below.
    /// </summary>
    public static readonly string MONEY_GOLD = "MONEY_GOLD";
    public static readonly string TASK_COMPLETE = "TASK_COMPLETE";
    public static readonly string TECH_BUILDING = "TECH_BUILDING";
    public static readonly string TOTAL_SCORE = "TOTAL_SCORE";

    /// <summary>
    /// Built from the app ID in OnEnable; the callbacks compare it with the game ID they receive
    /// and ignore any other.
    /// </summary>
    private CGameID m_GameID;
    private bool m_bStatsValid;
    private bool m_bStoreStats;
    private float m_flGameFeetTraveled;
    private float m_ulTickCountGameStart;
    private double m_flGameDurationSeconds;

    /// <summary>
    /// When set, OnEnable wipes every Steam stat and achievement (the true argument) before
    /// reading, so the cache starts empty.
    /// </summary>
    public bool m_resetStats;

    /// <summary>
    /// Held as fields so the registrations stay alive until OnDisable disposes them.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    /// <summary>
    /// High-water values mirrored from Steam and written back by Update. m_moneyGold,
    /// m_techBuilding41Level and m_totalScore are capped at their targets of 10000, 10 and 6000.
    /// </summary>
    private int m_moneyGold;
    private int m_taskComplete;
    private int m_techBuilding41Level;
    private int m_totalScore;

    /// <summary>
    /// Everything here is skipped when Steam is not initialized, so neither events nor callbacks
    /// are registered in that case.
    /// </summary>
    void OnEnable()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        GameEvent.OnMoneyChanged += OnMoneyChanged;
        GameEvent.OnTechUpgrade += OnTechUpgrade;
        GameEvent.OnTotalScore += OnTotalScore;
        GameEvent.OnLevelPassed += OnLevelPassed;
        GameEvent.OnPlayerDead += OnPlayerDead;
        GameEvent.OnBuildingCreate += OnBuildingCreate;
        m_GameID = new CGameID(SteamUtils.GetAppID());
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
        if (m_resetStats)
        {
            // Runs before LoadStat, so the cleared values are what gets cached.
            SteamUserStats.ResetAllStats(true);
        }
        // Cached values are read now, after any reset, and re-read when Steam reports received stats.
        LoadStat();
    }

    /// <summary>
    /// Reads each achievement's unlock flag straight into its cached field, and its display name
    /// and description when the lookup succeeds. It then reads the four stats into their fields.
    /// </summary>
    void LoadStat()
    {
        foreach (AchievementData data in m_Achievements)
        {
            bool ret = SteamUserStats.GetAchievement(data.m_eAchievementID.ToString(), out data.m_bAchieved);
            if (ret)
            {
                data.m_strName = SteamUserStats.GetAchievementDisplayAttribute(data.m_eAchievementID.ToString(), "name");
                data.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(data.m_eAchievementID.ToString(), "desc");
            }
            else
            {
                Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + data.m_eAchievementID.ToString() + "\nIs it registered in the Steam Partner site?");
            }
        }
        SteamUserStats.GetStat(MONEY_GOLD, out m_moneyGold);
        SteamUserStats.GetStat(TASK_COMPLETE, out m_taskComplete);
        SteamUserStats.GetStat(TECH_BUILDING, out m_techBuilding41Level);
        SteamUserStats.GetStat(TOTAL_SCORE, out m_totalScore);
    }

    /// <summary>
    /// Unsubscribing when OnEnable returned early removes nothing. The callbacks are null in that
    /// case, hence the ?. calls.
    /// </summary>
    void OnDisable()
    {
        GameEvent.OnMoneyChanged -= OnMoneyChanged;
        GameEvent.OnTechUpgrade -= OnTechUpgrade;
        GameEvent.OnTotalScore -= OnTotalScore;
        GameEvent.OnLevelPassed -= OnLevelPassed;
        GameEvent.OnPlayerDead -= OnPlayerDead;
        GameEvent.OnBuildingCreate -= OnBuildingCreate;
        m_UserStatsReceived?.Dispose();
        m_UserStatsStored?.Dispose();
        m_UserAchievementStored?.Dispose();
    }

    /// <summary>
    /// Unlocks ACH_MORTGAGE when a building whose id is 41 to 45 inclusive is created in the Home
    /// scene. For example, id 43 in Home unlocks it, while id 43 elsewhere or id 46 does nothing.
    /// </summary>
    void OnBuildingCreate(int id)
    {
        if (SceneManager.GetActiveScene().name != "Home")
        {
            return;
        }

        if (id >= 41 && id <= 45)
        {
            var achievement = GetAchievement(Achievement.ACH_MORTGAGE);
            if (achievement == null)
            {
                return;
            }
            if (achievement.m_bAchieved)
            {
                return;
            }
            UnlockAchievement(achievement);
        }
    }

    /// <summary>
    /// Maps the scene in which the player dies to the achievement that death unlocks; deaths in any
    /// other scene unlock nothing.
    /// </summary>
    readonly Dictionary<string, Achievement> _deathAchievements = new()
    {
            { "L1-5", Achievement.ACH_BIOHAZARD },
            { "L1-1", Achievement.ACH_GO_HOME_KID },
            { "L3-1", Achievement.ACH_EMBRACE_NATURE }
    };

    /// <summary>
    /// Looks up the active scene's name in _deathAchievements.
    /// </summary>
    void OnPlayerDead()
    {
        var activeScene = SceneManager.GetActiveScene();
        if (_deathAchievements.TryGetValue(activeScene.name, out Achievement achievementID))
        {
            UnlockDeathAchievement(achievementID);
        }
    }

    /// <summary>
    /// Same guard pattern as the other handlers: a missing or already achieved entry is left alone.
    /// </summary>
    void UnlockDeathAchievement(Achievement achievementID)
    {
        var achievement = GetAchievement(achievementID);
        if (achievement == null)
        {
            return;
        }
        if (achievement.m_bAchieved)
        {
            return;
        }
        UnlockAchievement(achievement);
    }
    /// <summary>
    /// Keeps a per-race bit mask stat on Steam and sets the bit for the level just passed. It
    /// unlocks the race's achievement once the three bits in TARGET_MASK are all set. For example,
    /// a stored mask holding LV1_5 and LV2_6 plus a pass of LV3_4 gives all three bits and unlocks
    /// it. Unlike the other handlers, it reads the stat from Steam rather than a cached field and
    /// stores at once.
    /// </summary>
    public void OnLevelPassed(LevelPassMask levelName, RaceType race)
    {
        // 1. 从字典中获取该种族对应的 Steam 标记字段
        if (!m_raceStatMap.TryGetValue(race, out string statID))
        {
            return;
        }

        // 1. 提前获取成就数据
        var achievement = GetAchievement(m_raceAchievementMap[race]);
        if (achievement == null)
        {
            return;
        }
        if (achievement.m_bAchieved)
        {
            return; // 已经解锁过了，不用再算了
        }

        // The current mask comes from Steam, so bits set in earlier sessions are kept and only the
        // new bit is ORed in.
        int newMask = 0;
        Steamworks.SteamUserStats.GetStat(statID, out newMask);

        switch (levelName)
        {
            case LevelPassMask.LV1_5:
                newMask |= (int)LevelPassMask.LV1_5;
                break;
            case LevelPassMask.LV2_6:
                newMask |= (int)LevelPassMask.LV2_6;
                break;
            case LevelPassMask.LV3_4:
                newMask |= (int)LevelPassMask.LV3_4;
                break;

            // Any other level value returns before SetStat, so neither the mask nor the stored
            // stats change.
            default:
                return;
        }

        SteamUserStats.SetStat(statID, newMask);

        if ((newMask & TARGET_MASK) == TARGET_MASK)
        {
            UnlockAchievement(achievement);
        }

        // Stores right away instead of waiting for Update's flag.
        Steamworks.SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Keeps the best final score, capped at 6000, and unlocks at 6000. For example, with 4500
    /// cached, 3000 is ignored, while 6200 is recorded as 6000 and unlocks.
    /// </summary>
    void OnTotalScore(int score)
    {
        var achievement = GetAchievement(Achievement.ACH_TOTAL_SCORE_6000);
        if (achievement == null)
        {
            return;
        }
        if (achievement.m_bAchieved)
        {
            return;
        }
        // Lower or equal scores change nothing and request no store.
        if (m_totalScore >= score)
        {
            return;
        }
        m_bStoreStats = true;
        m_totalScore = score;
        if (m_totalScore >= 6000)
        {
            m_totalScore = 6000;
            UnlockAchievement(achievement);
        }
    }

    /// <summary>
    /// Tracks the highest level reached by building tech 41, capped at 10, and unlocks the
    /// achievement at 10. Upgrades of other ids or other skill types are ignored. For example, with
    /// 7 cached, level 9 is recorded and level 6 is ignored.
    /// </summary>
    void OnTechUpgrade(UIGridSkillSelect.SkillType type, int id, int level)
    {
        //科技升级
        if (type == UIGridSkillSelect.SkillType.Building)
        {
            if (id == 41)
            {
                var achievement = GetAchievement(Achievement.ACH_TECH_BUILDING_41);
                if (achievement == null)
                {
                    return;
                }
                if (achievement.m_bAchieved)
                {
                    return;
                }
                if (m_techBuilding41Level >= level)
                {
                    return;
                }
                m_techBuilding41Level = level;
                m_bStoreStats = true;
                if (m_techBuilding41Level >= 10)
                {
                    m_techBuilding41Level = 10;
                    UnlockAchievement(achievement);
                }
            }
        }
    }


    /// <summary>
    /// Only gold changes count; other money types are ignored.
    /// </summary>
    void OnMoneyChanged(Money money, long value)
    {
        //钱币增加
        if (money.m_type == MoneyType.Gold)
        {
            var achievement = GetAchievement(Achievement.ACH_MONEY_GOLD_10000);
            if (achievement == null)
            {
                return;
            }
            if (achievement.m_bAchieved)
            {
                return;
            }
            // The balance is read from money, since value is the change. Only a new high is
            // recorded, capped at 10000.
            if (m_moneyGold >= money.m_value)
            {
                return;
            }
            m_bStoreStats = true;
            // Narrowed to int, the type of the Steam stat.
            m_moneyGold = (int)money.m_value;
            if (m_moneyGold >= 10000)
            {
                m_moneyGold = 10000;
                UnlockAchievement(achievement);
            }
        }
    }

    /// <summary>
    /// Linear search of m_Achievements; returns null when no entry has the ID, which every caller
    /// checks.
    /// </summary>
    AchievementData GetAchievement(Achievement type)
    {
        foreach (AchievementData data in m_Achievements)
        {
            if (data.m_eAchievementID == type)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Public entry point for counted achievements; only ACH_TASK_COMPLETE_13 is handled, and other
    /// IDs do nothing. Each call adds one completed task, so 12 plus one call gives 13 and unlocks.
    /// Once the entry is achieved, further calls skip it and the count stops rising.
    /// </summary>
    public void AddAchievement(Achievement type)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        foreach (AchievementData data in m_Achievements)
        {
            if (data.m_eAchievementID != type || data.m_bAchieved)
            {
                continue;
            }

            switch (type)
            {
                case Achievement.ACH_TASK_COMPLETE_13:
                    m_taskComplete++;
                    if (m_taskComplete >= 13)
                    {
                        UnlockAchievement(data);
                    }
                    SteamUserStats.SetStat(TASK_COMPLETE, m_taskComplete);
                    m_bStoreStats = true;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Flushes the cache while m_bStoreStats is set. A failed StoreStats leaves the flag set, so
    /// the write is retried the next frame.
    /// </summary>
    void Update()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        if (m_bStoreStats)
        {
            SteamUserStats.SetStat(MONEY_GOLD, m_moneyGold);
            SteamUserStats.SetStat(TASK_COMPLETE, m_taskComplete);
            SteamUserStats.SetStat(TECH_BUILDING, m_techBuilding41Level);
            SteamUserStats.SetStat(TOTAL_SCORE, m_totalScore);
            bool success = SteamUserStats.StoreStats();
            m_bStoreStats = !success;
        }
    }

    /// <summary>
    /// Adds flDistance to a running total kept in m_flGameFeetTraveled.
    /// </summary>
    public void AddDistanceTraveled(float flDistance)
    {
        m_flGameFeetTraveled += flDistance;
    }

    /// <summary>
    /// The cached flag is set first so the handlers' guards stop at once. The unlock is sent to
    /// Steam on the next Update, because m_bStoreStats is set.
    /// </summary>
    private void UnlockAchievement(AchievementData achievement)
    {
        achievement.m_bAchieved = true;
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
        m_bStoreStats = true;
    }

    /// <summary>
    /// Refreshes the cached flags, display text and four stats from Steam in the same way as
    /// LoadStat. This happens only for this game's ID and a successful result.
    /// </summary>
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");
                foreach (AchievementData achievement in m_Achievements)
                {
                    bool ret = SteamUserStats.GetAchievement(achievement.m_eAchievementID.ToString(), out achievement.m_bAchieved);
                    if (ret)
                    {
                        achievement.m_strName = SteamUserStats.GetAchievementDisplayAttribute(achievement.m_eAchievementID.ToString(), "name");
                        achievement.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(achievement.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement.m_eAchievementID.ToString() + "\nIs it registered in the Steam Partner site?");
                    }
                }
                SteamUserStats.GetStat(MONEY_GOLD, out m_moneyGold);
                SteamUserStats.GetStat(TASK_COMPLETE, out m_taskComplete);
                SteamUserStats.GetStat(TECH_BUILDING, out m_techBuilding41Level);
                SteamUserStats.GetStat(TOTAL_SCORE, out m_totalScore);
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// Logs the store result for this game's ID. On InvalidParam, it builds a successful received
    /// callback and calls the handler, so the cache is reloaded with Steam's values instead of the
    /// rejected local ones.
    /// </summary>
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - some failed to validate");
                UserStatsReceived_t callback = default(UserStatsReceived_t);
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// A zero max progress marks a full unlock; otherwise the callback reports progress as current
    /// out of max.
    /// </summary>
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (pCallback.m_nMaxProgress == 0)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }
}
