using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// The scene's camera rig: it follows its target in the plane, keeping its own depth.
    /// </summary>
    public class CinemachineCameraShaker : SingletonMonoBehaviour<CinemachineCameraShaker>
    {
        [SerializeField] private Transform m_followTarget;

        public void SetFollowTarget(Transform target)
        {
            m_followTarget = target;
        }

        private void LateUpdate()
        {
            // Each scene's rig follows the player until a lord swap hands it a new one.
            if (m_followTarget == null && PlayerController.Instance != null) m_followTarget = PlayerController.Instance.transform;
            if (m_followTarget == null) return;
            var position = m_followTarget.position;
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }
}
