using System.Collections;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 闪电尾迹. Puts a tail effect from the pool on a fired projectile. The tail follows the
    /// projectile's position and rotation each frame and goes back to the pool once the projectile
    /// is deactivated.
    /// </summary>
    public class LightingTail : MonoBehaviour
    {
        [SerializeField] private GameObject m_tailPrefab;

        public void ShowTail(GameObject projectile)
        {
            var tail = PoolManager.Release(m_tailPrefab, projectile.transform.position, projectile.transform.rotation);
            StartCoroutine(FollowCoroutine(tail, projectile));
        }

        IEnumerator FollowCoroutine(GameObject tail, GameObject projectile)
        {
            while (projectile.activeInHierarchy)
            {
                tail.transform.SetPositionAndRotation(projectile.transform.position, projectile.transform.rotation);
                yield return null;
            }
            tail.SetActive(false);
        }
    }
}
