using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ELLEDEX
{
	[AddComponentMenu("ELLEDEX/Scripts/UIManager")]
	public class UIManager : MonoBehaviour
	{
		/// <summary>
		/// 定义所有打开的界面
		/// </summary>
		private readonly Dictionary<string, PanelBase> m_allOpenPanels = new Dictionary<string, PanelBase>();

		[SerializeField]
		private Transform m_panelParent;
		[SerializeField]
		private PanelLoadScene m_panelLoadScene;
		[SerializeField]
		private PanelFade m_panelFade;

		[SerializeField]
		private PanelDialog m_panelDialog;

		[SerializeField]
		private PanelGamePlay m_panelGamePlay;
		[SerializeField]
		private PanelSkillSelect _panelSkillSelect;
		public PanelDialog PanelDialog => m_panelDialog;
        public PanelGamePlay PanelGamePlay => m_panelGamePlay;


        public PanelKillMonster m_panelKillMonster;

        public CustomCursorAnimator m_customCursorAnimator;

        /// <summary>
        /// 记录展开的面板顺序，不包括打开状态中的Window
        /// </summary>
        private Stack<PanelBase> m_showingPanel = new Stack<PanelBase>();

        /// <summary>
        /// Only stores the lock; this class never reads it, so callers must check
        /// IsEscapeKeyLocked.
        /// </summary>
        private bool _escapeKeyLocked = false;

		public bool IsEscapeKeyLocked => _escapeKeyLocked;

		public void LockEscapeKey() => _escapeKeyLocked = true;
		public void UnlockEscapeKey() => _escapeKeyLocked = false;

        private void OnEnable()
        {
            GameEvent.OnLevelUp += OnLevelUp;
        }

        private void OnDisable()
        {
            GameEvent.OnLevelUp -= OnLevelUp;
        }

		private void OnLevelUp()
		{
            // The first level does not open skill selection.
            if (PlayerController.Instance.Player.Level>1)
            {
                _panelSkillSelect.gameObject.SetActive(true);
            }
        }

		public void CloseSkillSelectPanel()
		{
			_panelSkillSelect.gameObject.SetActive(false);
		}

        public  IEnumerator FadeIn()
        {
            m_panelFade.gameObject.SetActive(true);
            yield return StartCoroutine(m_panelFade.FadeIn());
        }

        public void HideFadePanel()
        {
            m_panelFade.gameObject.SetActive(false);
        }
        public  IEnumerator FadeOut()
        {
            // Hides the loading panel before fading out, so the fade is seen without it.
            m_panelLoadScene.gameObject.SetActive(false);
            yield return StartCoroutine(m_panelFade.FadeOut());
        }

        public void HideLoadScenePanel()
        {
            m_panelLoadScene.gameObject.SetActive(false);
        }

        public void HidePanelFade()
        {
            m_panelFade.gameObject.SetActive(false);
        }

        public void ShowLoadScenePanel()
        {
            m_panelLoadScene.gameObject.SetActive(true);
        }

		/// <summary>
		/// 当打开一个面板时，需要执行的命令
		/// </summary>
		/// <param name="panel"></param>
		private void OnOpen(PanelBase panel)
        {
			// The first open panel switches input to UI mode. Later panels only stack on top.
			if (m_showingPanel.Count == 0)
			{
				// 如果打开了一个面板，则界面切换到UI操作
				GameManager.Instance.SwitchUIInput();
			}
			m_showingPanel.Push(panel);
		}

		/// <summary>
		/// 当一个面板被关闭时，需要执行的命令
		/// </summary>
		/// <param name="panel"></param>
		private void OnClose(PanelBase panel)
        {
			// Only the closed panel's entries leave the stack, wherever they stand, so closing out
			// of order or twice keeps the other panels' places.
			m_showingPanel = new Stack<PanelBase>(m_showingPanel.Where(x => x != panel).Reverse());

			// Game input returns only when no panel is stacked and skill selection is hidden.
			if (m_showingPanel.Count == 0 && !this._panelSkillSelect.gameObject.activeSelf)
			{
				// 切换游戏状态
				GameManager.Instance.SwitchGameInput();
			}
		}
		public bool IsOpen(string panelName)
        {
			if(m_allOpenPanels.TryGetValue(panelName, out var panel))
            {
				return panel.gameObject.activeSelf;
			}
			return false;
        }

		/// <summary>
		/// 打开一个界面
		/// </summary>
		/// <param name="panelName"></param>
		/// <returns></returns>
		public PanelBase Open(string panelName, bool isStatic = false, object userData = null)
        {
			Debug.Log($"打开面板{panelName}");
			// A cached panel skips OnInit and only runs OnOpen. It is also pushed again, so
			// opening a panel that is already open adds a second stack entry; its close takes both.
			if(m_allOpenPanels.TryGetValue(panelName, out var panel))
            {
				panel.OnOpen();
                OnOpen(panel);
				return panel;
			}

			// 加载界面
			GameObject go = AssetLoader.LoadPrefab($"{panelName}.prefab");
			if(go == null)
            {
				Debug.LogError($"没有找到{panelName}面板");
				return null;
            }
			var panelGo = Instantiate(go, m_panelParent);
			panel = panelGo.GetComponent<PanelBase>();
			panel.OnInit();
			panel.OnOpen();
			// The name is added only after loading succeeds, so a failed load is tried again on
			// the next call.
			m_allOpenPanels.Add(panelName, panel);
            OnOpen(panel);
            return panel;
        }

		/// <summary>
		/// 关闭一个界面
		/// </summary>
		/// <param name="panelName"></param>
		/// <param name="isDestroy"></param>
		public void Close(string panelName, bool isDestroy = false)
        {
			Debug.Log($"关闭面板{panelName}");
			if(!m_allOpenPanels.TryGetValue(panelName, out var panel))
            {
				return;
			}
			panel.OnClose();
            OnClose(panel);
            if (!isDestroy)
            {
				return;
            }
			// The instance is destroyed and forgotten, so the next Open creates a new one.
			m_allOpenPanels.Remove(panelName);
			Destroy(panel.gameObject);
		}

		/// <summary>
		/// 关闭所有打开的界面
		/// </summary>
		public void CloseAllUIPanel()
        {
			CloseSkillSelectPanel();
			// Close is called without destroy, so the dictionary is not changed during the loop.
			foreach(var kv in m_allOpenPanels)
            {
				Close(kv.Key);
            }
        }

		public void OpenPanelEquip()
		{
			Open("PanelEquip");
		}

		public void OpenPanelShop()
        {
            Open("PanelShop");
        }
		/// <summary>
		/// Returns null when the panel was never opened or is of another type, so callers must open
		/// it first.
		/// </summary>
		public T GetPanel<T>(string panelName)
			where T : PanelBase
        {
			if(m_allOpenPanels.TryGetValue(panelName, out var panel))
            {
				return panel as T;
			}
			return null;
        }

		

		public void ClosePanel()
		{
			// Closes the most recently opened panel, as an Escape-style back action would.
			if (m_showingPanel.Count == 0)
				return;
			PanelBase panel = m_showingPanel.Peek();
			Close(panel.GetPanelName());
		}

		public void ShowPanelGamePlay(bool isShow)
        {
			m_panelGamePlay.gameObject.SetActive(isShow);
        }
		public void HideAll()
        {
			m_panelGamePlay.HideAll();
		}
		public void ShowHome()
        {
			m_panelGamePlay.ShowHome();
        }
		public void Clear()
        {
			m_panelGamePlay.Clear();
        }
	}
}
