/*
 * Grants achievement m_type through the persistent GameManager: at Start when m_addOnStart is set,
 * logging the object's name, or whenever AddAchievement is called.
 */
using UnityEngine;
namespace ELLEDEX 
{
	public class SteamAchievementObject : MonoBehaviour
	{
		public SteamAchievementManager.Achievement m_type;
		[SerializeField]
		public bool m_addOnStart = true;
		void Start()
		{
			if (m_addOnStart)
			{
				Debug.Log(string.Format("{0} 增加成就{1}", name, m_type));
				PersistentSingleton<GameManager>.Instance.AddAchievement(m_type);
			}
		}

		public void AddAchievement()
		{
			PersistentSingleton<GameManager>.Instance.AddAchievement(m_type);
		}

	}
}
