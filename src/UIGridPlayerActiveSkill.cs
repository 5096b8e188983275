/*
 * One slot of the active-skill row: shows the icon and slot number, casts on click or when the
 * panel forwards a number key, and shows a tooltip while pointed at. Building skills are gated
 * here by cooldown and MP before the panel casts them; other skills go straight to the panel,
 * which then destroys this slot.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class UIGridPlayerActiveSkill : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private TextMeshProUGUI _number;
        [SerializeField] private Image _icon;
        [SerializeField] private Button _button;
        private ActiveSkill _data;
        private PanelPlayerActiveSkill _panel;
        [SerializeField] private Image _cooldownImage;
        private Coroutine cooldownCoroutine;
        private bool _isCooldown;

        public ActiveSkill Data => _data;

        private void Awake()
        {
            _button.onClick.AddListener(OnCast);
        }

        /// <summary>
        /// Restarting stops any running countdown so two never drive the same image.
        /// </summary>
        private void StartCooldown()
        {
            if (cooldownCoroutine != null)
                StopCoroutine(cooldownCoroutine);

            cooldownCoroutine = StartCoroutine(CooldownRoutine());
        }

        /// <summary>
        /// Fill runs from 1 down to 0 over the cooldown; with 2 seconds, half a second in it reads
        /// 0.75. A cooldown of 0 skips the loop, so no division happens.
        /// </summary>
        private System.Collections.IEnumerator CooldownRoutine()
        {
            _isCooldown = true;
            float timer = _data.m_conf.GetCoolDown();
            _cooldownImage.fillAmount = 1;

            _cooldownImage.enabled = true;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                _cooldownImage.fillAmount = timer / _data.m_conf.GetCoolDown();
                yield return null;
            }

            _cooldownImage.fillAmount = 0;
            _cooldownImage.enabled = false;
            cooldownCoroutine = null;
            _isCooldown = false;
        }

        public void OnCast()
        {
            if (_data.m_conf.m_isBuildingSkill)
            {
                if (_isCooldown)
                {
                    return;
                }

                // When SubMP returns false, nothing is cast and no cooldown starts.
                bool costMp = PersistentSingleton<PlayerController>.Instance.Player.SubMP(_data.m_conf.GetCostMp());
                if (!costMp)
                {
                    return;
                }

                // The cooldown starts before the cast, once the MP is spent.
                StartCooldown();
                _panel.CastSkill(_data);
            }
            else
            {
                _panel.CastSkill(_data);
            }
        }

        public void SetData(PanelPlayerActiveSkill panel, ActiveSkill data, int index)
        {
            _panel = panel;
            _data = data;
            _icon.sprite = data.m_conf.m_icon;
            _number.text = index.ToString();
        }

        public void SetIndex(int index)
        {
            _number.text = index.ToString();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_data == null)
            {
                return;
            }

            bl_ToolTip.Instance.ShowToolTip(true, 0, _data.m_conf.m_icon, _data.m_conf.Desc);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_data == null)
            {
                return;
            }

            bl_ToolTip.Instance.ShowToolTip(false, 0, null, "");
        }

        /// <summary>
        /// Hides the tooltip so it isn't left showing when the slot is destroyed under the pointer,
        /// as after a one-shot cast.
        /// </summary>
        private void OnDestroy()
        {
            bl_ToolTip.Instance.ShowToolTip(false, 0, null, "");
        }
    }
}
