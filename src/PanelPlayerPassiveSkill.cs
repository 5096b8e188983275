/*
 * Mirrors the game manager's passive skills as a row of icons and holds no list of its own: every
 * selection event and every restart destroys the row and rebuilds it from the manager's current
 * data.
 */
using I2.Loc;
using UnityEngine;

namespace ELLEDEX
{
    public class PanelPlayerPassiveSkill : MonoBehaviour
    {
        [SerializeField]
        private UIGridPlayerPassiveSkill _itemPrefab;
        [SerializeField]
        private RectTransform _itemParent;

        private void OnEnable()
        {
            Refresh();
            GameEvent.OnSelectPassiveSkill += OnSelectPassiveSkill;
            GameEvent.OnRestart -= OnRestart;
            GameEvent.OnRestart += OnRestart;
        }

        private void OnDisable()
        {
            GameEvent.OnSelectPassiveSkill -= OnSelectPassiveSkill;
            GameEvent.OnRestart -= OnRestart;
        }

        /// <summary>
        /// Clears nothing itself; the row empties only as far as the manager's data has been
        /// emptied when this runs.
        /// </summary>
        public void OnRestart()
        {
            Debug.Log("清空 PanelPlayerPassiveSkill");

            Refresh();
        }

        private void OnSelectPassiveSkill()
        {
            Refresh();
        }

        private void Refresh()
        {
            foreach (Transform child in _itemParent)
            {
                Destroy(child.gameObject);
            }

            // One item per key-value pair, showing the value, in the collection's enumeration
            // order.
            var skills = PersistentSingleton<GameManager>.Instance.m_passiveSkillManager.Data;
            foreach (var kv in skills)
            {
                var item = Instantiate(_itemPrefab, _itemParent);
                item.SetData(kv.Value);
            }
        }
    }
}
