/*
 * Plays a radial cooldown sweep on one image after every spawn-unit event, whichever ship it
 * names, and restarts the sweep if one is already running. The fill starts at 1 and drops by frame
 * time until the given duration has passed, then the image is hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UIUnitSpawnCooldown : MonoBehaviour
	{

		[SerializeField] private Image _cooldownImage;
		private Coroutine cooldownCoroutine;
		float _cooldownTime = 5f;


		private void OnEnable()
		{
			GameEvent.OnSpawnUnit += StartCooldown;
		}
	    private void OnDisable()
		{
			GameEvent.OnSpawnUnit -= StartCooldown;
		}
	    private void StartCooldown(float cooldownTime, ItemShip _)
		{
			_cooldownTime = cooldownTime;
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
				// For example, a 4-second cooldown with 1 second elapsed gives 3/4 = 0.75.
				_cooldownImage.fillAmount = timer / _cooldownTime;
				yield return null;
			}

			_cooldownImage.fillAmount = 0f;
			_cooldownImage.enabled = false;
			cooldownCoroutine = null;
		}
	}
}
