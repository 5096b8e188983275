using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Process-wide singleton: survives scene loads. Awake sets Instance before Init runs; a second
    /// copy destroys itself. Instance reads null before Awake and after the object is destroyed.
    /// </summary>
    public class PersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance => s_instance;

        protected virtual void Awake()
        {
            if (s_instance != null && s_instance != this)
            {
                Destroy(gameObject);
                return;
            }
            s_instance = this as T;
            DontDestroyOnLoad(gameObject);
            Init();
        }

        protected virtual void Init()
        {
        }

        protected virtual void OnDestroy()
        {
            if (s_instance == this) s_instance = null;
        }
    }
}
