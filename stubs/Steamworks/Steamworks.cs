// Stand-in for Steamworks.NET: stats and achievements kept in memory, callbacks raised when stats are stored.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
        public static explicit operator ulong(CGameID id) => id.m_GameID;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public static class SteamUtils
    {
        /// <summary>The stand-in's own app; callbacks carry the game ID made from it.</summary>
        public static AppId_t GetAppID() => new AppId_t(1);
    }

    /// <summary>A registration for the callbacks of type T; the stand-in raises T through every live one.</summary>
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        static readonly List<Callback<T>> s_registered = new List<Callback<T>>();
        readonly DispatchDelegate m_func;

        Callback(DispatchDelegate func) { m_func = func; }

        // A registration made again for the same handler replaces the old one, as the old object would be collected.
        public static Callback<T> Create(DispatchDelegate func)
        {
            s_registered.RemoveAll(c => c.m_func.Equals(func));
            var cb = new Callback<T>(func);
            s_registered.Add(cb);
            return cb;
        }

        /// <summary>Ends the registration: T no longer reaches its handler.</summary>
        public void Dispose() => s_registered.Remove(this);

        internal static void Raise(T param)
        {
            foreach (var cb in s_registered.ToArray())
            {
                if (cb.m_func.Target is Object o && !o) s_registered.Remove(cb);
                else cb.m_func(param);
            }
        }
    }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, int> s_stats = new Dictionary<string, int>();
        static readonly HashSet<string> s_achieved = new HashSet<string>();
        static readonly List<string> s_unstored = new List<string>();

        public static bool GetStat(string name, out int data)
        {
            s_stats.TryGetValue(name, out data);
            return true;
        }

        public static bool SetStat(string name, int data)
        {
            s_stats[name] = data;
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = s_achieved.Contains(name);
            return true;
        }

        public static bool SetAchievement(string name)
        {
            if (s_achieved.Add(name)) s_unstored.Add(name);
            return true;
        }

        public static string GetAchievementDisplayAttribute(string name, string key) => key == "name" ? name : "";

        public static bool ResetAllStats(bool achievementsToo)
        {
            s_stats.Clear();
            if (achievementsToo)
            {
                s_achieved.Clear();
                s_unstored.Clear();
            }
            return true;
        }

        /// <summary>Stores at once: each newly set achievement raises UserAchievementStored_t, then UserStatsStored_t.</summary>
        public static bool StoreStats()
        {
            var gameId = (ulong)new CGameID(SteamUtils.GetAppID());
            var stored = s_unstored.ToArray();
            s_unstored.Clear();
            foreach (var name in stored)
                Callback<UserAchievementStored_t>.Raise(new UserAchievementStored_t { m_nGameID = gameId, m_rgchAchievementName = name });
            Callback<UserStatsStored_t>.Raise(new UserStatsStored_t { m_nGameID = gameId, m_eResult = EResult.k_EResultOK });
            return true;
        }
    }
}
