/*
 * Gives StateMachine subclasses an animator field; adds no behaviour.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class CreatureStateMachine : StateMachine
    {
        protected Animator animator;
    }
}
