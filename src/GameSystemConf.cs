/*
 * Holds the chosen UI language and keeps it in PlayerPrefs under the key "lang".
 */
using System;

namespace ELLEDEX
{
    [System.Serializable]
    public class GameSystemConf
    {
        public LocalEnum m_local;

        public void SetLanguage(LocalEnum local)
        {
            m_local = local;
            UnityEngine.PlayerPrefs.SetString("lang", m_local.ToString());
            UnityEngine.PlayerPrefs.Save();
        }

        /// <summary>
        /// Falls back to Zh when no language was stored or the stored text does not parse as a
        /// LocalEnum value.
        /// </summary>
        public void LoadLanguage()
        {
            if (Enum.TryParse(
                    UnityEngine.PlayerPrefs.GetString("lang", LocalEnum.Zh.ToString()),
                    out LocalEnum local))
            {
                m_local = local;
            }
            else
            {
                m_local = LocalEnum.Zh;
            }
        }
    }
}
