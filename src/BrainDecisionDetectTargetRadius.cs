/*
 * Decides whether a damageable target is nearby. On state entry it puts per-brain scratch data in
 * the BrainContext and sets the brain's alert range to Radius. Each Decide scans a circle of that
 * alert range on TargetLayer, but only once per TargetCheckFrequency seconds, returning the cached
 * result in between. Hits are kept only if they carry an IDamageable and are neither the owner nor
 * its children; they are sorted by distance and the nearest becomes the brain's Target. With
 * m_isLockTarget set, a living current target skips the scan entirely.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Kept in each brain's context rather than on the asset, so one decision asset can serve many
    /// brains without sharing timers or buffers.
    /// </summary>
    public class DecisionDetectTargetParameters
    {
        // timestamp for time based target detection optimisation
        public float _lastTargetCheckTimestamp;

        // the result of the last target detection cycle
        public bool _lastReturnValue;

        // the current list of potential targets
        public List<Transform> _potentialTargets;

        //在全圓範圍內找到多少個碰撞箱
        public Collider2D[] _results;
    }
    [CreateAssetMenuAttribute(fileName = "BrainDecisionDetectTargetRadius", menuName = "ELLEDEX/AI/Decision/BrainDecisionDetectTargetRadius", order = 1)]
    public class BrainDecisionDetectTargetRadius : BrainDecision
    {
        /// <summary>
        /// Seconds between scans; Decide calls in between return the cached result.
        /// </summary>
        public float TargetCheckFrequency = 1f; //更新頻率
        public LayerMask TargetLayer;
        /// <summary>
        /// Added to the brain's position; only x and y are used, because the origin becomes a
        /// Vector2.
        /// </summary>
        public Vector3 DetectionOriginOffset = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Copied into the brain's alert range on entry. The scan reads the brain's alert range, so
        /// later SetAlertRange calls change the radius.
        /// </summary>
        public float Radius = 3f;
        /// <summary>
        /// Size of the hit buffer; colliders beyond this count are not reported.
        /// </summary>
        public int OverlapMaximum = 10;
        public bool CanTargetSelf;
        public bool m_isLockTarget;

        public override void OnEnterState(BrainContext context)
        {
            DecisionDetectTargetParameters detectTargetParameters = new DecisionDetectTargetParameters();
            detectTargetParameters._potentialTargets = new List<Transform>();
            // The buffer is allocated per state entry, so the OverlapCircleNonAlloc scan in
            // GetPotentialTargets does not allocate each tick.
            detectTargetParameters._results = new Collider2D[OverlapMaximum];
            // Zero makes the first Decide after entry scan, as long as game time is already past
            // TargetCheckFrequency.
            detectTargetParameters._lastTargetCheckTimestamp = 0f;

            context.SetActionParameters(detectTargetParameters);
            context.m_brain.SetAlertRange(Radius);
        }

        public override bool Decide(BrainContext context)
        {
            return DetectTarget(context);
        }

        /// <summary>
        /// Returns true if a valid target gets detected, false otherwise
        /// </summary>
        protected virtual bool DetectTarget(BrainContext context)
        {
            // A locked, living target returns true without scanning or touching the timestamp.
            if (m_isLockTarget && context.HasValidTarget())
            {
                return true;
            }

            // Relies on OnEnterState having run in this context; otherwise this is null.
            DecisionDetectTargetParameters detectTargetParameters = context.GetActionParameters<DecisionDetectTargetParameters>();

            // For example, with a frequency of 1 and a last scan at 3.2, a call at 3.9 returns the
            // cached value.
            if (Time.time - detectTargetParameters._lastTargetCheckTimestamp < TargetCheckFrequency)
            {
                return detectTargetParameters._lastReturnValue;
            }

            // Stamped before scanning, so an empty scan also waits a full period before retrying.
            detectTargetParameters._lastTargetCheckTimestamp = Time.time;

            // raycast to find a target
            Vector2 raycastOrigin = context.m_brain.transform.position + DetectionOriginOffset;
            if (!GetPotentialTargets(context, detectTargetParameters, raycastOrigin))
            {
                return false;
            }

            // Every hit was filtered out, e.g. only the owner's own colliders.
            if (detectTargetParameters._potentialTargets.Count == 0)
            {
                detectTargetParameters._lastReturnValue = false;
                return false;
            }

            SortTargetsByDistance(context, detectTargetParameters);

            if (FindUnobscuredTarget(context, detectTargetParameters))
            {
                return true;
            }

            detectTargetParameters._lastReturnValue = false;
            return false;
        }

        protected virtual void SortTargetsByDistance(BrainContext context, DecisionDetectTargetParameters parameters)
        {
            // Ascending by 2D distance from the brain; a null entry compares as equal to anything.
            parameters._potentialTargets.Sort(delegate (Transform a, Transform b)
            {
                if (a == null || b == null)
                {
                    return 0;
                }
                return Vector2.Distance(context.m_brain.transform.position, a.transform.position).CompareTo(
                       Vector2.Distance(context.m_brain.transform.position, b.transform.position));
            });
        }

        /// <summary>
        /// Takes the nearest entry. The list holds only objects whose collider had an IDamageable,
        /// so the component lookup finds one.
        /// </summary>
        protected virtual bool FindUnobscuredTarget(BrainContext context, DecisionDetectTargetParameters parameters)
        {
            if (parameters._potentialTargets[0] != null)
            {
                context.m_brain.Target = parameters._potentialTargets[0].gameObject.GetComponent<IDamageable>();
                parameters._lastReturnValue = true;
                return true;

            }
            return false;
        }
        /// <param name="context">context</param>
        /// <param name="parameters">result</param>
        /// <param name="raycastOrigin">center of raycast</param>
        protected virtual bool GetPotentialTargets(BrainContext context, DecisionDetectTargetParameters parameters, Vector2 raycastOrigin)
        {
            // Fills the buffer sized in OnEnterState and returns how many colliders were written.
            int numberOfHits = Physics2D.OverlapCircleNonAlloc(raycastOrigin, context.GetAlertRange(), parameters._results, TargetLayer);

            if (numberOfHits == 0)
            {
                parameters._lastReturnValue = false;
                return false;
            }

            parameters._potentialTargets.Clear();

            // Keeps the loop within OverlapMaximum.
            int maxHits = Mathf.Min(OverlapMaximum, numberOfHits);

            for (int i = 0; i < maxHits; i++)
            {
                // The IDamageable must sit on the same GameObject as the hit collider.
                if (parameters._results[i].GetComponent<IDamageable>() == null)
                {
                    continue;
                }
                if (ColliderIsAPotentialTarget(context, parameters._results[i]))
                {
                    parameters._potentialTargets.Add(parameters._results[i].gameObject.transform);
                }
            }

            return true;
        }

        protected virtual bool ColliderIsAPotentialTarget(BrainContext context, Collider2D collider2D)
        {
            if (collider2D == null)
            {
                return false;
            }

            if (!CanTargetSelf)
            {
                // Excludes the owner's object and any object parented under the brain's transform.
                if ((collider2D.gameObject == context.m_brain.m_owner.gameObject) || (collider2D.transform.IsChildOf(context.m_brain.transform)))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
