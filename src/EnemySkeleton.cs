/*
 * An Enemy variant that skips the dead state: Die grants the same rewards and does the same list
 * removal as its base, then calls DestroyMe at once to hide the object and drop loot.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class EnemySkeleton : Enemy
    {
        [SerializeField]
        public ConfAssetEquipWeapon m_equipWeapon;

        private AIBrain m_aiBrain;

        protected override void Awake()
        {
            base.Awake();
            m_aiBrain = GetComponent<AIBrain>();
        }

        public override void Die()
        {
            GameManager.DebugLog(name + " 死亡");
            PersistentSingleton<PlayerController>.Instance.AddExp(deadExp);
            GameEvent.OnEnemyDead.Invoke(GetCharacterType());
            LevelManager.Instance.AddScore(1);
            EnemyManager.Instance.RemoveFromList(gameObject);

            DestroyMe();
        }
    }
}
