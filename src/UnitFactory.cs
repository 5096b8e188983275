/*
 * A factory building that announces itself when enabled and its removal when destroyed, offers its
 * unit types to the unit panel, and sends any object entering its trigger on the target layer to
 * the portal of the factory whose UnitId matches _targetBuildingId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace ELLEDEX
{
    public class UnitFactory : MonoBehaviour
    {
        [SerializeField] private int    _unitId    = 1;

        [SerializeField] private List< ConfAssetItemShip> _confAssetShips;
        [SerializeField] private Transform _portalTransform;
        [SerializeField] [LayerSelector] private int _targetLayer;
        [SerializeField] private int _targetBuildingId;
        [SerializeField] private float delayTime = 2f;

        public int UnitId => _unitId;
        public Vector3 PortalPosition => _portalTransform.position;
        public List<ConfAssetItemShip> ConfAssetShips => _confAssetShips;

        private void OnEnable()
        {
            // Raised on every enable, while the matching removal is raised only on destroy.
            GameEvent.OnUnitFactoryBuild(this);
        }

        private void OnDestroy()
        {
            GameEvent.OnUnitFactoryDestroy(this);
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.layer == _targetLayer)
            {
                SingletonMonoBehaviour<UnitFactoryManager>.Instance.TeleportToBuilding(
                    collision.gameObject, _targetBuildingId);
            }
        }
    }
}
