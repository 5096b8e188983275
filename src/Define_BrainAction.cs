/*
 * Defines the actions for enemy AI in two forms. The first form is ScriptableObject brain actions,
 * created from the asset menu, which work through the brain held in the BrainContext. Each one
 * does its work in OnEnterState, in PerformAction, or in both. The second form is Behavior
 * Designer tasks built on ActionEnemy, which looks up the player and the enemy component once, in
 * OnAwake. Each task's OnUpdate makes one call on that enemy component and always returns Success.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace ELLEDEX
{
    /// <summary>
    /// 跟随玩家
    /// </summary>
    [UnityEngine.CreateAssetMenu(fileName = "BrainActionFollowPlayer", menuName = "MM/AI/Action/BrainActionFollowPlayer", order = 1)]
    public class BrainActionFollowPlayer : BrainAction
    {
        /// <inheritdoc/>
        public override void PerformAction(BrainContext context)
        {
            Move(context);
        }

        protected virtual void Move(BrainContext context)
        {
            // When there is no player, or the player is dead, the method returns early and no
            // MoveTo is issued on that tick.
            if( PersistentSingleton<PlayerController>.Instance.Player == null)  return;
            if (PersistentSingleton<PlayerController>.Instance.Player.IsDead()) return;

            // The player's position is read again on every PerformAction, so the target follows
            // the player as it moves.
            context.m_brain.MoveTo(PersistentSingleton<PlayerController>.Instance.Player.transform.position);
   
        }
        


    }


    /// <summary>
    /// 什么都不做
    /// </summary>
    [UnityEngine.CreateAssetMenu(fileName = "BrainActionDoNothing", menuName = "MM/AI/Action/BrainActionDoNothing", order = 1)]
    public class BrainActionDoNothing : BrainAction
    {
        /// <inheritdoc/>
        public override void OnEnterState(BrainContext context)
        {
            base.OnEnterState(context);
            // The zero move is sent only once, on entering the state, and PerformAction adds no
            // further movement.
            context.m_brain.Move(Vector2.zero);
        }

        /// <inheritdoc/>
        public override void PerformAction(BrainContext context)
        {
            //do nothing
        }
    }


    [UnityEngine.CreateAssetMenu(fileName = "BrainActionKnockBack", menuName = "MM/AI/Action/BrainActionKnockBack", order = 1)]
    public class BrainActionKnockBack : BrainAction
    {

        /// <inheritdoc/>
        public override void OnEnterState(BrainContext context)
        {
            base.OnEnterState(context);
            // The knock back starts once when the state is entered, and PerformAction does nothing
            // after that.
            context.m_brain.KnockBack();
        }

        /// <inheritdoc/>
        public override void PerformAction(BrainContext context)
        {
            //do nothing
        }
    }


    [UnityEngine.CreateAssetMenu(fileName = "BrainActionDie", menuName = "MM/AI/Action/BrainActionDie", order = 1)]
    public class BrainActionDie : BrainAction
    {
        

        /// <inheritdoc/>
        public override void OnEnterState(BrainContext context)
        {
            base.OnEnterState(context);
            // Movement is stopped once on entry so that the dying enemy does not keep drifting
            // while its animation plays.
            context.m_brain.Move(Vector2.zero);
        }

        /// <inheritdoc/>
        public override void PerformAction(BrainContext context)
        {
            // This is checked on every tick. The owner is destroyed only after the current state
            // reports that its animation has finished, so the death animation can play out first.
            if (context.m_currentState.IsAnimationFinished)
            {
                context.m_brain.m_owner.DestroyMe();
            }
        }
    }


    /// <summary>
    /// The category groups these tasks under one heading in the Behavior Designer task list.
    /// </summary>
    [TaskCategory("暗黑维度")]
    public class ActionEnemy : BehaviorDesigner.Runtime.Tasks.Action
    {
        protected Player m_player;
        protected EnemyBehaivor m_owner;
        public override void OnAwake()
        {
            base.OnAwake();
            // The player is captured only once, at awake. If the controller's Player changes
            // later, these tasks keep the old reference.
            m_player = PersistentSingleton<PlayerController>.Instance.Player;
            // The enemy component is taken from the same GameObject that runs the behavior tree.
            m_owner = GetComponent<EnemyBehaivor>();
        }
    }

    [TaskCategory("暗黑维度")]
    public class ActionFacePlayer : ActionEnemy
    {
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
        {
            // This normalizes in 3D and then drops z. For example, with the owner at (0,0,0) and
            // the player at (3,4,0), the direction is (0.6,0.8).
            Vector2 dir = (m_player.transform.position - m_owner.transform.position).normalized;
            m_owner.AILookTowards(dir);
            return TaskStatus.Success;
        }
    }

    [TaskCategory("暗黑维度")]
    public class ActionMoveToPlayer : ActionEnemy
    {
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
        {
            Vector2 dir = (m_player.transform.position - m_owner.transform.position).normalized;
            // Each tick makes one Move call in the direction of the player's current position.
            m_owner.Move(dir);
            return TaskStatus.Success;
        }
    }

    [TaskCategory("暗黑维度")]
    public class ActionMove : ActionEnemy
    {
        public Vector2 m_moveDirection;
        /// <summary>
        /// This value is written into the MovementSpeed attribute on every update.
        /// </summary>
        public long m_moveSpeed;
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
        {
            // The speed is set again before every move, so any other change to MovementSpeed is
            // overwritten while this task runs.
            m_owner.SetAttributeValue(CharacterAttributeName.MovementSpeed,m_moveSpeed);
            m_owner.Move(m_moveDirection);
            return TaskStatus.Success;
        }
    }

    [TaskCategory("暗黑维度")]
    public class ActionDash : ActionEnemy
    {
        public string m_dashStateName;
        public float m_force;
        public float m_decelerationTime = 2;
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
        {
            Vector2 dir = (m_player.transform.position - m_owner.transform.position).normalized;
            // The dash direction is fixed from where the player is on this tick.
            m_owner.Dash(m_dashStateName,dir,m_force,m_decelerationTime);
            return TaskStatus.Success;
        }
    }

    /// <summary>
    /// Plays the attack state; its animation events make the attack object from m_attackPrefab
    /// and go back to the idle state.
    /// </summary>
    [TaskCategory("暗黑维度")]
    public class ActionAttack : ActionEnemy
    {
        public string m_attackStateName;
        public string m_idleStateName;
        public GameObject m_attackPrefab;
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
        {
            // The state names and the prefab are handed to the owner, which runs the attack.
            m_owner.Attack(m_attackStateName, m_idleStateName, m_attackPrefab);
            return TaskStatus.Success;
        }
    }

    [TaskCategory("暗黑维度")]
    public class ActionPlayAnimate : ActionEnemy
    {
       public string m_stateName;
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
        {
            // The owner plays the named animation state.
            m_owner.PlayAnimate(m_stateName);
            return TaskStatus.Success;
        }
    }




}
