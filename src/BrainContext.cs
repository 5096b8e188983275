using System.Collections.Generic;
using System;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// class to store and access from all actions and decisions the type (name of action or decision) and the associated object (return object or result decided).
    /// </summary>
    public class BrainContext
    {
        /// <summary>
        /// Each state builds its own context, so parameters stored here are per state, not shared
        /// across the brain.
        /// </summary>
        public Brain m_brain;

        // dictionary to store actions objects, indexed by the parameters' type
        /// <summary>
        /// 對象
        /// </summary>
        public Dictionary<Type, object> ActionParameters = new Dictionary<Type, object>();
        public BrainState m_currentState;

        public BrainContext(Brain brain, BrainState currentState)
        {
            m_currentState = currentState;
            m_brain = brain;
        }
        /// <summary>
        /// Adds or overwrites the parameters for a specific action or state
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public void SetActionParameters<T>(T parameters)
        {
            // Keyed by the exact compile-time type T, so storing a value again with the same type
            // replaces the earlier one.
            ActionParameters[typeof(T)] = parameters;
        }
        /// <summary>
        /// Returns the parameters for a specific action or state
        /// </summary>
        /// <returns>The action parameters.</returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public T GetActionParameters<T>()
        {
            object returnedParams;
            // A missing entry gives default(T), which is null for classes, so callers that skip
            // OnEnterState get null.
            if (ActionParameters.TryGetValue(typeof(T), out returnedParams))
            {
                // Throws InvalidCastException if the stored object is not a T.
                return (T)returnedParams;
            }
            return default(T);
        }

        public bool HasValidTarget()
        {
            // Null counts as invalid, and so does a dead target.
            return m_brain.Target != null && !m_brain.Target.IsDead();
        }

        public float GetAlertRange()
        {
            return m_brain.GetAlertRange();
        }
    }
}
