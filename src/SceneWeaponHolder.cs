/*
 * Places a weapon at a fixed offset from its owner, either as a child shifted once by the offset
 * or, after SetParent, as a detached object that copies the parent's position plus the offset
 * every frame.
 */
using UnityEngine;
namespace ELLEDEX
{
	public class SceneWeaponHolder : MonoBehaviour
	{
		[SerializeField]
		protected Vector3 m_positionOffset;
		[SerializeField]
		protected SceneWeapon m_weapon;
		public SceneWeapon Weapon => m_weapon;
		private Transform m_parent;
		public void SetOwner(Character character)
		{
			transform.localPosition += m_positionOffset;
			m_weapon.SetOwner(character);
		}
		public void SetParent(Transform parent)
		{
            DontDestroyOnLoad(this);
			transform.position += m_positionOffset;
			m_parent = parent;
        }
		private void Update()
		{
			if (m_parent)
			{
				transform.position = m_parent.position + m_positionOffset;
			}
		}
	}
}
