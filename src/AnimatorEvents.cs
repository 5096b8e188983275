/*
 * DestroyMe destroys its GameObject at the end of the frame when the serialized flag is set, and
 * otherwise only deactivates it, leaving it in the scene.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class AnimatorEvents : MonoBehaviour
    {
        [SerializeField]
        private bool destroyGameObject;

        public void DestroyMe()
        {
            if (destroyGameObject)
                Object.Destroy(gameObject);
            else
                gameObject.SetActive(false);
        }
    }
}
