// Stand-in for the I2 Localization asset: terms translated from a table that ships as data,
// <data root>/I2Languages.json: {"languages": ["Chinese", "English", …], "terms": {"term": ["…", "…"]}}.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string s_root;
        static List<string> s_languages = new List<string>();
        static Dictionary<string, string[]> s_terms = new Dictionary<string, string[]>();
        static string s_current;

        static void Load()
        {
            if (s_root == AssetData.Root) return;
            s_root = AssetData.Root;
            s_languages = new List<string>();
            s_terms = new Dictionary<string, string[]>();
            var file = s_root == null ? null : Path.Combine(s_root, "I2Languages.json");
            if (file == null || !File.Exists(file)) return;
            var json = JObject.Parse(File.ReadAllText(file));
            s_languages = json["languages"].ToObject<List<string>>();
            s_terms = json["terms"].ToObject<Dictionary<string, string[]>>();
        }

        public static string CurrentLanguage
        {
            get { Load(); return s_current != null && s_languages.Contains(s_current) ? s_current : s_languages.Count > 0 ? s_languages[0] : ""; }
            // Setting only stores the name: unlike I2 Localization, which relocalizes the
            // localized components when the language changes, nothing is refreshed here, and a
            // name the table lacks makes the getter fall back to the first language.
            set => s_current = value;
        }

        /// <summary>The term's text in the current language; a term the table lacks comes back as itself.</summary>
        public static string GetTranslation(string term)
        {
            Load();
            if (string.IsNullOrEmpty(term) || !s_terms.TryGetValue(term, out var texts)) return term;
            int index = s_languages.IndexOf(CurrentLanguage);
            return index >= 0 && index < texts.Length && !string.IsNullOrEmpty(texts[index]) ? texts[index] : term;
        }
    }

    [Serializable]
    public struct LocalizedString
    {
        public string mTerm;

        public static implicit operator string(LocalizedString s) => LocalizationManager.GetTranslation(s.mTerm);
        public static implicit operator LocalizedString(string term) => new LocalizedString { mTerm = term };
        public override string ToString() => this;
    }
}
