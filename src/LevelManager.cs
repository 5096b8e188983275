/*
 * Tracks per-level results, namely score, gold earned, enemies and bosses killed, and a passed
 * flag, fed by GameEvent subscriptions while enabled. It also projects the mouse cursor onto the z
 * = 0 world plane.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Tilemaps;

namespace ELLEDEX
{
    /// <summary>
    /// 关卡管理器
    /// </summary>
    public class LevelManager : SingletonMonoBehaviour<LevelManager>
    {
        private Camera m_mainCamera;
        /// <summary>
        /// Plane through the origin with its normal along z, the z = 0 plane that
        /// MouseWorldPosition projects onto.
        /// </summary>
        private Plane m_plane = new Plane(Vector3.forward, new Vector3(0, 0, 0));
        private int m_score;
        private int m_deadEnemy;
        private int m_deadBoss;
        private long m_gold;
        private bool _isPassed;
        //通过获得的金币数量
        public long GoldAmount => m_gold;
        //击杀的小怪数量
        public int DeadEnemy => m_deadEnemy;
        //击杀BOSS数量
        public int DeadBoss => m_deadBoss;
        public int Score => m_score;
        /// <summary>
        /// 是否通关
        /// </summary>
        public bool IsPassed => _isPassed;

        protected override void Awake()
        {
            base.Awake();
            m_mainCamera = Camera.main;
        }
        public void Pass()
        {
            _isPassed = true;
            Debug.Log($"设置通关={_isPassed}");
        }
        
        public void ClosePass()
        {
            _isPassed = false;
        }

        private void OnEnable()
        {
            // Each enable resets the passed flag, but not the counters, score or gold.
            _isPassed = false;
            Debug.Log($"设置通关={_isPassed}");
            GameEvent.OnEnemyDead += OnEnemyDead;
            GameEvent.OnMoneyChanged += OnMoneyChanged;
        }

        private void OnDisable()
        {
            GameEvent.OnEnemyDead -= OnEnemyDead;
            GameEvent.OnMoneyChanged -= OnMoneyChanged;
        }

        /// <summary>
        /// 增加金币
        /// </summary>
        /// <param name="amount"></param>
        public void AddGold(long amount)
        {
            // Zero and negative amounts are ignored, so this total only grows.
            if (amount > 0)
            {
                m_gold += amount;
            }
        }

        private void OnMoneyChanged(Money money, long value)
        {
            // Only positive gold changes count, so spending gold never lowers the level total.
            if (money.m_type == MoneyType.Gold && value > 0L)
            {
                m_gold += value;
            }
        }

        private void OnEnemyDead(CharacterType type)
        {
            // Other character types are not counted.
            switch (type)
            {
                case CharacterType.Enemy:
                    m_deadEnemy += 1;
                    break;
                case CharacterType.Boss:
                    m_deadBoss += 1;
                    break;
            }
        }

        /// <summary>
        /// 增加积分
        /// </summary>
        /// <param name="score"></param>
        public void AddScore(int score)
        {
            m_score += score;
            // The event carries the running total, not the added amount.
            GameEvent.OnScoreChanged?.Invoke(m_score);
        }


        public Vector3 MouseWorldPosition()
        {
            if (Mouse.current == null)
            {
                // No mouse device means no cursor position; Vector3.zero is the fallback.
                return Vector3.zero;
            }
            Vector2 mousePos = Mouse.current.position.ReadValue();
            Ray ray = m_mainCamera.ScreenPointToRay(mousePos);
            // Raycast fails when the ray is parallel to the plane or points away from it, which
            // also yields Vector3.zero.
            if (m_plane.Raycast(ray, out float distance))
            {
                Vector3 point = ray.GetPoint(distance);
                // Set to exactly zero to drop rounding error from the intersection.
                point.z = 0;
                return point;
            }
            return Vector3.zero;
        }
    }
}
