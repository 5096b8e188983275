using System.Collections;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 导弹制导. Each frame turns the projectile's local x (the forward of weapon projectiles, which
    /// the weapons aim with a z rotation) toward the target, then moves it with Projectile.Move.
    /// Once the target is deactivated (enemies are pooled) the projectile keeps its last heading
    /// until its lifetime or a hit ends it. The coroutine stops when the projectile deactivates.
    /// </summary>
    public class ProjectileGuidanceSystem : MonoBehaviour
    {
        public IEnumerator HomingCoroutine(GameObject target)
        {
            Projectile projectile = GetComponent<Projectile>();
            while (true)
            {
                if (target.activeInHierarchy)
                {
                    Vector3 direction = target.transform.position - transform.position;
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                }
                projectile.Move();
                yield return null;
            }
        }
    }
}
