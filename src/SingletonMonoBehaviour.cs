using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Scene-scoped singleton: the copy in the loaded scene. Instance is null while the scene has none.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance => s_instance;

        protected virtual void Awake()
        {
            s_instance = this as T;
        }
    }
}
