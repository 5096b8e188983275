/*
 * Runs the tech panel: its close button or Escape hides it and shows _showPanel, and the ShowTip
 * overloads and HideTip forward to a shared PanelTip. PlayAnimation restarts the configured
 * Animator state, and UpgradeAfterAnimation hands the upgrade to GameManager's TechManager. The
 * UnityEvents are exposed for wiring in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class PanelTech : SingletonMonoBehaviour<PanelTech>
    {

        [SerializeField] PanelTip _panelTip;

        [SerializeField] Button _buttonClose; 
        [SerializeField] GameObject _showPanel;
        

        #region Unity流程

        protected override void Awake()
        {
            base.Awake();
            _buttonClose.onClick.AddListener(Close);
            // The Animator is taken from this same GameObject, and PlayAnimation relies on it
            // being present.
            _animator = GetComponent<Animator>();
        }



        private void Close()
        {
            gameObject.SetActive(false);
            _showPanel.gameObject.SetActive(true);
        }
        #endregion

        void Update()
        {
            if ((Keyboard.current != null) && (Keyboard.current.escapeKey.wasPressedThisFrame))
            {
                Close();
            }
        }

        public void ShowTip(ConfAssetSpawnAtSelf activeSkill)
        {
            _panelTip.Open(activeSkill);
        }

        public void ShowTip( ConfAssetItemShip ship)
        {
            _panelTip.Open(ship);

        }
        public void ShowTip(ConfAssetBuildingData building)
        {
            _panelTip.Open(building);


    }

        public void HideTip() {


            _panelTip.Close();

        }

        private Animator _animator;

        [SerializeField] string _animationName =  "TecPanel2";
        public void PlayAnimation()
        {
            // Layer 0 and normalized time 0 restart the state from its beginning, even if it is
            // already playing.
            _animator.Play(_animationName, 0, 0.0f);
        }

        public UnityEvent OnMaxLevel;
        public UnityEvent OnNeedTech;
      

        /// <summary>
        /// 所需科技材料不足
        /// </summary>
        public UnityEvent OnNeedTechMaterial;
        public UnityEvent OnTechUpgrade;
        public void UpgradeAfterAnimation()
        {

            Debug.Log("升级技能");
            GameManager.Instance.TechManager.UpgradeAfterAnimation();
        }

    }
}
