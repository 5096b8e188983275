using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Panel of unit types buyable from the built factories.
    /// </summary>
    public class PanelPlayerUnit : MonoBehaviour
    {
        [SerializeField] private UIGridPlayerUnity _itemPrefab;

        [SerializeField] private RectTransform _itemParent;

        public UnityEngine.Events.UnityEvent onMoneyNeed;
        public UnityEngine.Events.UnityEvent onPopNeed;

        private List<ConfAssetItemShip> _unitList = new List<ConfAssetItemShip>();

        private void OnEnable()
        {
            GameEvent.OnUnitFactoryBuild += OnUnitFactoryBuild;
            GameEvent.OnUnitFactoryDestroy += OnUnitFactoryDestroy;
        }

        private void OnDisable()
        {
            GameEvent.OnUnitFactoryBuild -= OnUnitFactoryBuild;
            GameEvent.OnUnitFactoryDestroy -= OnUnitFactoryDestroy;
        }

        /// <summary>
        /// Each factory takes away its own entry of a type, so a type stays while another standing
        /// factory still offers it.
        /// </summary>
        private void OnUnitFactoryDestroy(UnitFactory factory)
        {
            var ships = factory.ConfAssetShips;
            for (var i = 0; i < ships.Count; i++)
            {
                // Contains before Remove is redundant with List.Remove but harmless.
                if (_unitList.Contains(ships[i]))
                {
                    _unitList.Remove(ships[i]);
                }
            }

            Refresh();
        }

        private void OnUnitFactoryBuild(UnitFactory factory)
        {
            var ships = factory.ConfAssetShips;
            for (var i = 0; i < ships.Count; i++)
            {
                // Each factory adds its own entry; the panel shows each unit type once, however
                // many factories offer it.
                _unitList.Add(ships[i]);
            }

            Refresh();
        }

        /// <summary>
        /// Every child is destroyed and recreated; Destroy defers to frame end, so old and new
        /// items coexist for one frame.
        /// </summary>
        private void Refresh()
        {
            foreach (Transform child in _itemParent)
            {
                Destroy(child.gameObject);
            }

            foreach (var item in _unitList.Distinct())
            {
                var obj = Instantiate(_itemPrefab, _itemParent);
                obj.SetData(item, onMoneyNeed, onPopNeed);
            }
        }
    }
}
