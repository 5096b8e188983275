/*
 * Scene range weapon that runs the base setup and then replaces the projectile rotation with the
 * aim angle plus a random offset of up to m_randomAngle degrees either way.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class SceneMachineGun : SceneRangeWeapon
    {
        [SerializeField] private float m_randomAngle = 20;

        public override void PrepareProjectile(GameObject preparedObject)
        {
            base.PrepareProjectile(preparedObject);

            // random
            var randomValue = Random.Range(-m_randomAngle, m_randomAngle);
            preparedObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, m_currentAngle + randomValue));
        }
    }
}
