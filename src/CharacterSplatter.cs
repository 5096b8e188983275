/*
 * Spawns mesh splatters through the game manager's splatter manager when its owner is hit or dies.
 * Hits take a direction from the gamepad right stick on mobile, or toward the mouse elsewhere, and
 * offset the spawn point along it. Death spawns at the object with no direction.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace ELLEDEX
{
	public class CharacterSplatter : MonoBehaviour
	{
		public float m_splatOffset;
		public Color m_hitSplatterColor = Color.red;
		public SplatterSystem.SplatterSettings m_hitSplatterSettings;
		public Color m_dieSplatterColor = Color.red;
		public SplatterSystem.SplatterSettings m_dieSplatterSettings;
		public void HandleHit()
		{
			Vector2 attackDirection = Vector2.zero;
			
			if (Application.isMobilePlatform)
			{
				attackDirection = Gamepad.current != null
					? Gamepad.current.rightStick.ReadValue()
					: Vector2.zero;
				
				// A stick magnitude of 0.1 or less counts as no direction, so the splatter spawns
				// on the object itself.
				if (!(attackDirection.magnitude > 0.1f))
				{
					attackDirection = Vector2.zero;
				}
			}
			else
			{
				// On desktop the direction is from this object to the mouse, normalized, so the
				// offset does not grow with mouse distance.
				attackDirection = ((Vector2)(SingletonMonoBehaviour<LevelManager>.Instance.MouseWorldPosition() - transform.position)).normalized;
			}
			
			// With offset 0.5 and direction (0, 1), the splatter lands half a unit above the
			// object.
			Vector2 attackPosition = (Vector2)this.transform.position + m_splatOffset * attackDirection;
			PersistentSingleton<GameManager>.Instance.MeshSplatterManager.Spawn(m_hitSplatterSettings, attackPosition, attackDirection,m_hitSplatterColor);
		}
		
		public void HandleDeath()
		{
			PersistentSingleton<GameManager>.Instance.MeshSplatterManager.Spawn(m_dieSplatterSettings, this.transform.position,null, m_dieSplatterColor);
		}
	}
}
