/*
 * A state with only the base behaviour and an empty constructor.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class EnemyState_Spawn : EnemyState
    {
        public EnemyState_Spawn()
        {
        }
    }
}
