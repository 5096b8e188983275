/*
 * Displays the item equipped in one slot and handles clicks on it. On enable it reads the slot
 * from the player, then follows equip-change events until it is disabled. A single click raises
 * the item-selected event, and a second click within 0.25 seconds asks the equip panel to remove
 * equipment.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UIGridEquipItem : MonoBehaviour
	{
		[SerializeField] private Button     m_button;
		[SerializeField] private Image      m_imageItem;
		[SerializeField] private EquipPos   m_pos;
		
		private float m_lastClickTime;
		private const float DoubleClickInterval = 0.25f;
		
		private Item    m_item;

		private void Awake()
		{
			m_button.onClick.AddListener(OnButtonClick);
		}

		private void OnButtonClick()
		{
			if (m_item == null)
			{
				return;
			}

			var time = Time.unscaledTime;
			// Unscaled time is unaffected by time scale, so the gap is measured in real seconds:
			// clicks at 10.0 and 10.2 give 0.2 < 0.25, which counts as a double click.
			if (time - m_lastClickTime < DoubleClickInterval)
			{
				OnButtonDoubleClick();
				// Resetting the time to zero makes a third quick click start a new pair rather
				// than count as another double click.
				m_lastClickTime = 0;
				return;
			}

			m_lastClickTime = time;
			// 点击显示详情
			GameEvent.OnItemSelected(m_item);
		}

		private void OnButtonDoubleClick()
		{
			if (m_item == null)
			{
				return;
			}

			// 双击卸载装备
			var panel = GameManager.Instance.UIManager.GetPanel<PanelEquip>("PanelEquip");
			panel.RemoveEquip();
		}

		private void OnEnable()
		{
			Refresh();
			GameEvent.OnEquipChange += OnEquipChange;
		}

		public void Refresh()
		{
			m_item = PlayerController.Instance.Player.GetEquipItem(m_pos);
			if (m_item != null)
			{
				m_imageItem.sprite = m_item.m_config.m_icon;
				m_imageItem.gameObject.SetActive(true);
			}
			else
			{
				m_imageItem.gameObject.SetActive(false);
			}
        }

		private void OnDisable()
		{
			GameEvent.OnEquipChange -= OnEquipChange;
		}

		private void OnEquipChange(EquipItem item)
		{
			// The slot is matched by comparing the item's bag index with the slot enum's integer
			// value, and events for other slots are ignored.
			if (item.m_bagIndex == (int)m_pos)
			{
				m_item = item;
				m_imageItem.sprite = item.m_config.m_icon;
				m_imageItem.gameObject.SetActive(true);
			}
		}
	}
}
