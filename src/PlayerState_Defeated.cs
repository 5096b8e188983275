using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class PlayerState_Defeated : PlayerState
    {
        bool m_isGoHome;
        [SerializeField] private ParticleSystem vfx;
        [SerializeField] private AudioClip[] voice;
        /// <summary>
        /// An empty voice array skips the voice line. Otherwise a random clip is picked, and the
        /// upper bound of Random.Range is excluded.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            //------播放语音-------
            if (voice.Length != 0)
            {
                AudioClip clip = voice[UnityEngine.Random.Range(0, voice.Length)];
                player.PlayOneShot(clip);
            }

            player.SetVelocity(0, 0);
            m_isGoHome = false;
        }
        /// <summary>
        /// Once the defeat animation finishes the player goes home, once: m_isGoHome stays true
        /// until the state is entered again.
        /// </summary>
        public override void LogicUpdate()
        {
            if (IsAnimationFinished && m_isGoHome == false)
            {
                m_isGoHome = true;
                PersistentSingleton<GameManager>.Instance.GoHome();
            }
        }
    }

}
