/*
 * Shows one shop slot's item icon. When the slot holds an item, a click raises the shop-selected
 * event with the index given in SetItem.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UIGridShopItem : MonoBehaviour
	{
		[SerializeField]
		private Button m_button;
		[SerializeField]
		private Image m_icon;
		private int m_index;
		private ConfAssetItem m_item;

		public void SetItem(int index, ConfAssetItem item)
		{
			m_item = item;
			m_index = index;
			if(item != null)
	        {
				m_icon.gameObject.SetActive(true);
				m_icon.sprite = m_item.m_icon;
	        }
	        else
	        {
				// A null item hides the icon, and the click handler then does nothing.
				m_icon.gameObject.SetActive(false);
			}
		}

		private void Awake()
		{
			m_button.onClick.AddListener(OnButtonClick);
		}

		private void OnButtonClick()
	    {
			// 触发当前未选择
			if(m_item != null)
	        {
				GameEvent.OnItemShopSelected(m_index);
	        }
	    }

	}
}
