/*
 * Shows or hides a building's parts by level. In Awake it looks up the building's config, gets
 * that config's level from the tech manager once, and activates each part only when the part's
 * required level is at most that level. For example, a part needing level 2 is shown at level 2 or
 * 3 and hidden at level 1.
 */
using CityBuilderCore;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
	// 建筑Part
	[Serializable]
	public class BuildingPart
	{
		public string name;
		// 需求等级
		public int level;
		[SerializeField]
		public GameObject target;

		public void Refresh(int buildingLevel)
	    {
			if(target == null)
	        {
				return;
	        }
			bool show = level <= buildingLevel;
			target.SetActive(show);
	    }
	}

	public class BuildingView : MonoBehaviour
	{
		[Header("建筑部件")]
		[SerializeField]
		List<BuildingPart> parts;
		[SerializeField]
		CityBuilderCore.Building m_building;

	    private void Awake()
	    {
			ConfAssetBuildingData conf = GameManager.Instance.GetConfAssetBuildingData(m_building.BuildId);
			int level = GameManager.Instance.TechManager.GetLevel(conf);
			Refresh(level);
		}

	    public void Refresh(int buildingLevel)
		{
			foreach(BuildingPart part in parts)
	        {
				part.Refresh(buildingLevel);
	        }
		}
	}
}
