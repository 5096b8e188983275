using System;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// An AI Brain transition, composed of a decision and two states : one if the decision returns true, one if it's false
    /// </summary>
    [Serializable]
    public class BrainTransition
    {
        public BrainDecision m_decision;
        /// <summary>
        /// An empty name means "stay" for that outcome; evaluation moves on to the next transition.
        /// </summary>
        public string TrueState;
        public string FalseState;
    }
}
