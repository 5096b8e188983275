/*
 * Tracks live factories and scene buildings through game events, so teleports can find a factory
 * by id and all buildings can be healed at once. Each building add or removal raises the
 * building-count event after the list changes, so listeners reading BuildingCount see the new
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class UnitFactoryManager : SingletonMonoBehaviour<UnitFactoryManager>
    {
        private List<UnitFactory> _factories = new List<UnitFactory>();

        private List<SceneBuilding> _buildings = new List<SceneBuilding>();
        public int BuildingCount => _buildings.Count;

        private void OnEnable()
        {
            GameEvent.OnUnitFactoryBuild += OnUnitFactoryBuild;
            GameEvent.OnUnitFactoryDestroy += OnUnitFactoryDestroy;
            GameEvent.OnSceneBuildingBuild += OnBuildingCreate;
            GameEvent.OnSceneBuildingDestroy += OnBuildingDestroy;
        }

        private void OnDisable()
        {
            GameEvent.OnUnitFactoryBuild -= OnUnitFactoryBuild;
            GameEvent.OnUnitFactoryDestroy -= OnUnitFactoryDestroy;
            GameEvent.OnSceneBuildingBuild -= OnBuildingCreate;
            GameEvent.OnSceneBuildingDestroy -= OnBuildingDestroy;
        }

        private void OnBuildingDestroy(SceneBuilding building)
        {
            _buildings.Remove(building);
            GameEvent.OnSceneBuildingCountChange();
        }

        private void OnBuildingCreate(SceneBuilding building)
        {
            _buildings.Add(building);
            GameEvent.OnSceneBuildingCountChange();
        }

        private void OnUnitFactoryDestroy(UnitFactory factory)
        {
            _factories.Remove(factory);
        }

        private void OnUnitFactoryBuild(UnitFactory factory)
        {
            _factories.Add(factory);
        }

        public void TeleportToBuilding(GameObject target, int targetBuildingId)
        {
            // Find returns the first registered factory with this UnitId; with none, the target
            // stays where it is. Example: two factories both using id 1 send every teleport to the
            // one registered first.
            var building = _factories.Find(factory => factory.UnitId == targetBuildingId);
            if (building)
            {
                target.transform.position = building.PortalPosition;
            }
        }

        /// <summary>
        /// Heals only buildings that announced themselves through the build event.
        /// </summary>
        public void HealAll()
        {
            foreach (var building in _buildings)
            {
                building?.FullHp();
            }
        }
    }
}
