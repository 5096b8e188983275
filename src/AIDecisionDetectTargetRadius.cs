using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// Scans a circular area around the object. If a target on the target layer enters that area, the Decision becomes true, if it exits it
	/// becomes false.
	/// </summary>
	public class AIDecisionDetectTargetRadius : AIDecision
	{
		/// <summary>
		/// Seconds between scans. Between scans Decide returns the cached result, so a target
		/// entering the radius can go unseen for up to this long.
		/// </summary>
		public float TargetCheckFrequency = 1f;
		public Vector3 DetectionOriginOffset = new Vector3(0f, 0f, 0f);
		public float Radius = 3f;
		public LayerMask TargetLayer;
		/// <summary>
		/// Sizes the results buffer once in Initialization, so changing it afterwards has no effect
		/// until Initialization runs again.
		/// </summary>
		public int OverlapMaximum = 10;
		public bool CanTargetSelf = false;

		protected float _lastTargetCheckTimestamp = 0f;
		protected bool _lastReturnValue;
		protected Vector2 _raycastOrigin;
		protected Collider2D[] _results;
		protected Vector2 _facingDirection;
		protected List<Transform> _potentialTargets;

		/// <summary>
		/// On Init we initialize our decision
		/// </summary>
		public override void Initialization(AIBrain brain)
		{
			base.Initialization(brain);
			_potentialTargets = new List<Transform>();
			// Preallocated buffer for the non-allocating overlap query. Colliders beyond its
			// length are dropped from the results.
			_results = new Collider2D[OverlapMaximum];
			// Zero lets the first Decide scan right away once Time.time reaches
			// TargetCheckFrequency.
			_lastTargetCheckTimestamp = 0f;
		}

		/// <summary>
		/// On Decide we check if we have a target or not
		/// </summary>
		public override bool Decide()
		{
			return DetectTarget();
		}

		/// <summary>
		/// Detects a potential target within the radius
		/// </summary>
		/// <returns></returns>
		protected virtual bool DetectTarget()
		{
			// if last time scan was done before wait time has passed then return the stored result
			if (Time.time - _lastTargetCheckTimestamp < TargetCheckFrequency)
			{
				// Cached result from the last real scan. It is only refreshed once per
				// TargetCheckFrequency.
				return _lastReturnValue;
			}

			// we update the timestamp
			_lastTargetCheckTimestamp = Time.time;

			// we define our origin
			ComputeRaycastOrigin();

			// we cast our circle
			if (!GetPotentialTargets())
			{
				// The cache was already set to false inside GetPotentialTargets when nothing
				// overlapped.
				return false;
			}
			
			// if we don't have any hits we exit, we're done
			if (_potentialTargets.Count == 0)
			{
				_lastReturnValue = false;
				return false;
			}

			// we sort our targets by distance to the AI
			SortTargetsByDistance();

			// we pick the closest one
			if (FindUnobscuredTarget())
			{
				// m_brain.Target and the cache were set inside FindUnobscuredTarget.
				return true;
			}
			// Reached when the closest entry is null, for example a transform destroyed since the
			// scan.
			_lastReturnValue = false;
			return false;
		}

		/// <summary>
		/// Sorts detected targets by distance
		/// </summary>
		protected virtual void SortTargetsByDistance()
		{
			// Orders targets nearest first. Null entries compare as equal to anything, so with
			// nulls present the order is only partial.
			_potentialTargets.Sort((a, b) =>
			{
				if (a == null || b == null)
				{
					return 0;
				}

				// Distance is measured from the brain position, not from the offset origin used
				// for the overlap.
				return Vector2.Distance(m_brain.transform.position, a.transform.position)
					.CompareTo(Vector2.Distance(m_brain.transform.position, b.transform.position));
			});
		}

		/// <summary>
		/// Sets the closest potential target as the brain target if it exists
		/// </summary>
		/// <returns></returns>
		protected virtual bool FindUnobscuredTarget()
		{
			// if our closest potential target exists, we set it as the brain target
			if (_potentialTargets[0] != null)
			{
				// Only the closest entry is checked. If it is null, the farther entries are not
				// tried.
				m_brain.Target = _potentialTargets[0].gameObject.transform;
				_lastReturnValue = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Computes the origin of the raycast.
		/// </summary>
		protected virtual void ComputeRaycastOrigin()
		{
			// The Vector3 sum is implicitly cut to Vector2, so the z offset is ignored.
			_raycastOrigin = m_brain.transform.position + DetectionOriginOffset;
		}

		/// <summary>
		/// Casts a circle to look for potential targets
		/// </summary>
		protected virtual bool GetPotentialTargets()
		{
			// we cast a circle
			int hitsNumber = Physics2D.OverlapCircleNonAlloc(_raycastOrigin, Radius, _results, TargetLayer);
			// Leaves _potentialTargets from the previous scan untouched. DetectTarget exits before
			// reading it.
			if (hitsNumber == 0)
			{
				_lastReturnValue = false;
				return false;
			}

			// we clear our list of potential targets
			_potentialTargets.Clear();
			// we clamp our results to the specified maximum.
			int maximum = Mathf.Min(OverlapMaximum, hitsNumber); 
			// we keep only the colliders that are potential targets
			for (int i = 0; i < maximum; i++)
			{
				if (ColliderIsAPotentialTarget(_results[i]))
				{
					_potentialTargets.Add(_results[i].gameObject.transform);
				}
			}

			return true;
		}

		/// <summary>
		/// Determines whether the detected collider is a potential target or not
		/// </summary>
		protected virtual bool ColliderIsAPotentialTarget(Collider2D collider2D)
		{
			if (collider2D == null) { return false; }
			if (!CanTargetSelf)
			{
				// Excludes the brain owner and anything parented under the brain, such as the
				// unit's own hitboxes.
				if ((collider2D.gameObject == this.m_brain.m_owner) ||
				    collider2D.transform.IsChildOf(m_brain.transform))
				{
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Draws the gizmos for the raycast
		/// </summary>
		protected virtual void OnDrawGizmosSelected()
		{
			if (m_brain == null)
			{
				return;
			}

			// The gizmo origin is the detection origin that ComputeRaycastOrigin uses. It also
			// overwrites the _raycastOrigin field.
			_raycastOrigin.x = m_brain.transform.position.x + DetectionOriginOffset.x;
			_raycastOrigin.y = m_brain.transform.position.y + DetectionOriginOffset.y;
			
			// we draw our circle
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(_raycastOrigin, Radius);
		}
	}
}
