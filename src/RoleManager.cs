/*
 * Replaces the player character when a role is selected: it destroys the current player, then one
 * frame later spawns _playerPrefab at the old position and points the camera shaker at it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 角色管理
    /// </summary>
    public class RoleManager : MonoBehaviour
    {
        [SerializeField] private GameObject _playerPrefab;

        private void OnEnable()
        {
            GameEvent.OnRoleSelected += OnRoleSelected;
        }

        private void OnDisable()
        {
            GameEvent.OnRoleSelected -= OnRoleSelected;
        }

        private void OnRoleSelected()
        {
            // Position is read before DestroySelf, while the player still exists.
            var pos = PersistentSingleton<PlayerController>.Instance.transform.position;
            Debug.Log("销毁当前角色 " + PersistentSingleton<PlayerController>.Instance.Player.name);
            PersistentSingleton<PlayerController>.Instance.DestroySelf();
            StartCoroutine(CreateNewPlayer(pos));
        }

        private IEnumerator CreateNewPlayer(Vector3 pos)
        {
            // Waits one frame after DestroySelf before spawning the replacement.
            yield return null;
            var obj = Instantiate(_playerPrefab, pos, Quaternion.identity);
            Debug.Log("创建新角色 " + obj.name);
            SingletonMonoBehaviour<CinemachineCameraShaker>.Instance.SetFollowTarget(obj.transform);
        }
    }
}
