/*
 * Shows one scene weapon's skill icon and, while the pointer is over it, the weapon's description
 * in the shared tooltip. A null holder hides the icon and makes both pointer handlers return
 * without doing anything.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UIGridSceneWeapon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField]
		private Image m_imageSkill;
		[SerializeField]
		private Image m_mask;
		private SceneWeaponHolder m_holder;

		public void SetData(SceneWeaponHolder holder)
		{
			m_holder = holder;
			if(m_holder == null)
	        {
				m_imageSkill.gameObject.SetActive(false);
				return;
	        }

			m_imageSkill.sprite = holder.Weapon.Icon;
			m_imageSkill.gameObject.SetActive(true);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (m_holder == null)
			{
				return;
			}
			// The tooltip reuses the sprite already on the image, which SetData took from the
			// weapon's icon.
			bl_ToolTip.Instance.ShowToolTip(true, 0, m_imageSkill.sprite, m_holder.Weapon.Conf.Desc);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if(m_holder == null)
	        {
				return;
	        }
			bl_ToolTip.Instance.ShowToolTip(false, 0, null, "");
		}
	}
}
