/*
 * Listens for score changes while enabled, opens once the score reaches m_needScore, plays the
 * Open animation, and loads m_sceneName when an object on a matching layer enters its trigger.
 */
namespace ELLEDEX
{
    using UnityEngine;
    using ELLEDEX;
    public class SceneDoor : SceneObject
    {
        public LayerMask m_layers;
        [SerializeField]
        private string m_sceneName;
        [SerializeField]
        private int m_needScore = 1;
        public bool m_opened = false;

        Animator m_animator;
        void Awake()
        {
            // Cached here because OnScoreChanged reads it; the door needs an Animator on the same
            // object.
            this.m_animator = this.GetComponent<Animator>();
        }

        void OnEnable()
        {
            GameEvent.OnScoreChanged += OnScoreChanged;
        }
        void OnDisable()
        {
            // Matches the OnEnable subscription, so a disabled door gets no score events.
            GameEvent.OnScoreChanged -= OnScoreChanged;
        }
        private void OnScoreChanged(int score)
        {
            // The door opens once, when the score reaches m_needScore.
            if (this.m_opened || score < m_needScore) return;
            this.m_opened = true;
            // Skips Play when Open is already running, so the animation does not restart.
            if (!this.m_animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
                this.m_animator.Play("Open");
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (!this.m_opened)//门关闭状态
                return;
            if (!m_layers.Contains(other.gameObject))//图层不匹配
                return;
            Debug.Log("进入门" + other.gameObject.name);
            PersistentSingleton<GameManager>.Instance.SceneLoader.LoadScene(m_sceneName, false, true);
        }
    }
}
