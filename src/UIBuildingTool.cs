/*
 * Keeps one building tool per unlocked building by cloning matching templates from _buildingList.
 * While enabled it listens for unlock, build and player-data events. Enabling also rebuilds the
 * tools at once from the player's buildings and GameManager's starting buildings. A tool is
 * removed once its building is built, and ActiveTool activates a tool by its position in the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class UIBuildingTool : MonoBehaviour
    {
        [SerializeField] UIGridBuildingTool[] _buildingList;

        List<UIGridBuildingTool> _buildings = new List<UIGridBuildingTool>();

        public UIGridBuildingTool ActiveTool(int index)
        {
            // An index past the end returns null, e.g. with 2 tools, index 2 gives null.
            if (index >= _buildings.Count)
            {
                return null;
            }
            _buildings[index].ActiveTool();
            return _buildings[index];
        }


        private void OnEnable()
        {
            GameEvent.OnUnLockBuilding += OnUnLockBuilding;
            GameEvent.OnBuildingCreate += OnBuildingCreate;
            GameEvent.OnPlayerDataLoaded += OnPlayerDataLoaded;
            OnRoleInitSkillSelect();
        }

        private void OnDisable()
        {
            GameEvent.OnUnLockBuilding -= OnUnLockBuilding;
            GameEvent.OnBuildingCreate -= OnBuildingCreate;
            GameEvent.OnPlayerDataLoaded -= OnPlayerDataLoaded;
        }

        private void OnBuildingCreate(int id)
        {
            foreach (var item in _buildings)
            {
                if (item.data.m_id == id)
                {
                    _buildings.Remove(item);
                    Destroy(item.gameObject);
                    // Returning right after Remove is required, because continuing the foreach
                    // over a modified list would throw.
                    return;
                }
            }
        }

        private void OnUnLockBuilding(ConfAssetBuildingData conf)
        {
            // Every template whose id matches is cloned, so duplicate ids in _buildingList produce
            // several tools.
            foreach (var item in _buildingList)
            {
                if (item.data.m_id == conf.m_id)
                {
                    Debug.Log($"解锁建筑 {conf.m_id}");
                    UIGridBuildingTool tool = Instantiate(item, transform);
                    tool.gameObject.SetActive(true);
                    _buildings.Add(tool);
                }
            }
        }

        void OnPlayerDataLoaded()
        {
            // Without a player, the existing tools are left untouched.
            if (PlayerController.Instance == null)
            {
                return;
            }

            // Tools are cleared before re-adding so a reload does not duplicate them.
            foreach (var building in _buildings)
            {
                Destroy(building.gameObject);
            }

            _buildings.Clear();

            Debug.Log("主角加载完成 OnPlayerDataLoaded");
            PlayerController.Instance.Player.Buildings.ForEach(OnUnLockBuilding);
            GameManager.Instance.m_initBuilding.ForEach(OnUnLockBuilding);
        }

        void OnRoleInitSkillSelect()
        {
            OnPlayerDataLoaded();
        }

    }
}
