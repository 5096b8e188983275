/*
 * Shows a magazine gauge whose front image fill is the ratio of current to max ammo, and plays a
 * reload animation and sound. Open and UpdateStats set the same fill, but only Open also shows the
 * panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class PanelMagazine: MonoBehaviour
    {
        [SerializeField]
        private Image fillImageBack;
        [SerializeField]
        private Image fillImageFront;

        private float currentFillAmount;

        private Animator m_animator;

        [SerializeField] private AudioClip m_reloadAudio;
    
        private void Awake()
        {
            m_animator = GetComponent<Animator>();
        }
    

        public void OnReload()
        {
            // Layer 0 at normalized time 0 restarts the Reload state even if it is already
            // playing.
            m_animator.Play("Reload",0,0f);
            PersistentSingleton<GameManager>.Instance.AudioManager.PlaySFX(m_reloadAudio);
        }

        public void Open(float currentValue,float maxValue)
        {
            // For 6 of 30 rounds the fill becomes 0.2, and a max of zero gives an infinite or NaN
            // ratio.
            currentFillAmount = currentValue/maxValue;
            fillImageFront.fillAmount = currentFillAmount;
            
            gameObject.SetActive(true);
        }

        public void Close()
        {
            
            // 添加对象存在性检查
            if (gameObject == null)
            {
                Debug.LogWarning("PanelMagazine对象已销毁，跳过SetActive操作");
                return;
            }
            gameObject.SetActive(false);
        }

        public void UpdateStats(float currentValue,float maxValue)
        {
            currentFillAmount = currentValue/maxValue;
            fillImageFront.fillAmount = currentFillAmount;
        }
    }
}
