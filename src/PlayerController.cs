using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

namespace ELLEDEX
{
    /// <summary>
    /// 玩家控制器: the persistent player object. It moves and rolls the body for the states, turns
    /// the player and the weapons to the mouse and pulls the trigger every frame.
    /// </summary>
    public class PlayerController : PersistentSingleton<PlayerController>
    {
        // 建造工具启用时忽略对场景的点击（不开火）
        public bool m_isBuildingTool = false;

        private Player m_player;
        private PlayerStateMachine m_stateMachine;
        private PlayerInputControl m_input;
        private Rigidbody2D m_rigidbody;
        private AudioSource m_audioSource;
        private bool m_isRollCooldown;
        // 切换场景后玩家的位置
        private ConfigActionChangeScene m_changeScene;

        public Player Player => m_player;

        /// <summary>
        /// Components are fetched before base.Awake sets Instance, so Player is ready for
        /// Player.Start.
        /// </summary>
        protected override void Awake()
        {
            m_player = GetComponent<Player>();
            m_stateMachine = GetComponent<PlayerStateMachine>();
            m_rigidbody = GetComponent<Rigidbody2D>();
            m_audioSource = GetComponent<AudioSource>();
            m_input = PersistentSingleton<GameManager>.Instance.InputControl;
            base.Awake();
        }

        /// <summary>
        /// The state table is built in PlayerStateMachine.Awake, so the first state is set here,
        /// and the player starts taking game input.
        /// </summary>
        private void Start()
        {
            m_stateMachine.InitState();
            PersistentSingleton<GameManager>.Instance.SwitchGameInput();
        }

        private void Update()
        {
            if (m_player.IsDead())
            {
                return;
            }

            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            Vector2 direction = mousePosition - transform.position;
            LookTowards(direction);
            m_player.RotationWeapon(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
            if (!m_isBuildingTool)
            {
                m_player.Fire();
            }
        }

        /// <summary>
        /// Faces left or right by the sign of the X scale; the weapons mirror their angle.
        /// </summary>
        private void LookTowards(Vector2 direction)
        {
            if (direction.x < 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (direction.x > 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }

        public void SetVelocity(float speedX, float speedY)
        {
            m_rigidbody.velocity = new Vector2(speedX, speedY);
        }

        public void Move()
        {
            Vector2 velocity = m_input.moveDirection * m_player.MoveSpeed;
            SetVelocity(velocity.x, velocity.y);
        }

        /// <summary>
        /// Starts a roll unless the last one is still cooling down.
        /// </summary>
        public void Roll()
        {
            if (m_isRollCooldown)
            {
                return;
            }
            m_stateMachine.SwitchState(typeof(PlayerState_Roll));
        }

        /// <summary>
        /// Dashes at RollSpeed along the move input, or the facing without input, for duration
        /// seconds, then returns to Idle. RollCoolDown (milliseconds, like FireCoolDown) counts
        /// from the start of the roll.
        /// </summary>
        public void Roll(float duration)
        {
            Vector2 direction = m_input.Move
                ? m_input.moveDirection.normalized
                : new Vector2(transform.localScale.x < 0 ? -1 : 1, 0);
            Vector2 velocity = direction * m_player.GetAttributeValue(CharacterAttributeName.RollSpeed);
            SetVelocity(velocity.x, velocity.y);
            m_player.TriggerRollPrefab();
            StartCoroutine(RollCooldownCoroutine());
            StartCoroutine(RollCoroutine(duration));
        }

        private IEnumerator RollCoroutine(float duration)
        {
            yield return new WaitForSeconds(duration);
            // A player who died during the roll stays defeated.
            if (!m_player.IsDead())
            {
                m_stateMachine.SwitchState(typeof(PlayerState_Idle));
            }
        }

        private IEnumerator RollCooldownCoroutine()
        {
            float cooldown = m_player.GetAttributeValue(CharacterAttributeName.RollCoolDown);
            cooldown = Mathf.Max(0, cooldown);
            cooldown /= 1000f;
            m_isRollCooldown = true;
            yield return new WaitForSeconds(cooldown);
            m_isRollCooldown = false;
        }

        /// <summary>
        /// Damage without a hit point (melee enemies): it lands at the player's position.
        /// </summary>
        public void TakeDamage(long damage)
        {
            m_player.TakeDamage(damage, transform.position, Vector2.zero);
        }

        public void AddExp(int exp)
        {
            m_player.AddExp(exp);
        }

        public void PlayOneShot(AudioClip clip)
        {
            m_audioSource.PlayOneShot(clip);
        }

        /// <summary>
        /// Instance reads null once the object is destroyed at the end of the frame.
        /// </summary>
        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Kept until the scene has loaded; OnSceneChange then moves the player there.
        /// </summary>
        public void SetScenePos(ConfigActionChangeScene arg)
        {
            m_changeScene = arg;
        }

        public void OnSceneChange()
        {
            if (m_changeScene == null)
            {
                return;
            }
            transform.position = m_changeScene.m_position;
            m_changeScene = null;
        }
    }
}
