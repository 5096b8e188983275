/*
 * Shows a ship item's icon and count, shows its description in a tooltip on hover, and plays a
 * radial cooldown sweep. SetData must run before any spawn event or hover, because both read
 * m_data. When a spawn event names a ship with the same config id, the sweep restarts with the
 * event's duration, and the overlay uses the ship icon as its sprite.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UIGridShip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{

		[SerializeField] private Image _cooldownImage;
		private Coroutine cooldownCoroutine;

		[SerializeField] private Image m_icon;
		[SerializeField] private TextMeshProUGUI m_count;
		private float _cooldownTime = 5f;
		private ItemShip        m_data;

		private void OnEnable()
		{
			GameEvent.OnSpawnUnit += StartCooldown;
		}

		private void OnDisable()
		{
			GameEvent.OnSpawnUnit -= StartCooldown;
			// Disabling stops the sweep, so its image is hidden rather than left part filled.
			_cooldownImage.enabled = false;
		}

		// 启动冷却
		private void StartCooldown(float cooldownTime, ItemShip item)
		{
			// Config ids are compared, so every grid showing this ship type starts its sweep from
			// the same event.
			if (item.m_config.m_id != m_data.m_config.m_id)
			{
				return;
			}

			_cooldownTime = cooldownTime;
			// Stopping the running sweep first keeps two coroutines from writing the fill at the
			// same time.
			if (cooldownCoroutine != null) StopCoroutine(cooldownCoroutine);
			cooldownCoroutine = StartCoroutine(CooldownRoutine());
		}

		private IEnumerator CooldownRoutine()
		{
			float timer = _cooldownTime;
			_cooldownImage.fillAmount = 1f;
			_cooldownImage.enabled = true;

			while (timer > 0)
			{
				timer -= Time.deltaTime;
				// Fill falls from 1 toward 0: a 5-second cooldown at 2 seconds elapsed gives 3/5 =
				// 0.6.
				_cooldownImage.fillAmount = timer / _cooldownTime;
				yield return null;
			}

			_cooldownImage.fillAmount = 0f;
			_cooldownImage.enabled = false;
			cooldownCoroutine = null;
		}

		public void SetData(ItemShip data)
		{
			m_data = data;

			m_icon.sprite = data.m_config.m_icon;
			_cooldownImage.sprite = data.m_config.m_icon;

			m_count.text = $"{data.m_count}";
		}

	    public void OnPointerEnter(PointerEventData eventData)
	    {
			bl_ToolTip.Instance.ShowToolTip(true, 0, m_icon.sprite, m_data.Desc);
		}

	    public void OnPointerExit(PointerEventData eventData)
	    {
			bl_ToolTip.Instance.ShowToolTip(false, 0, null, "");
		}
	}
}
