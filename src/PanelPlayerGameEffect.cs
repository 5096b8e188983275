/*
 * Shows every game effect the player has chosen as a row of icons, rebuilding the whole row from
 * its list on each choice and emptying it on restart.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

namespace ELLEDEX
{
    public class PanelPlayerGameEffect : MonoBehaviour
    {
        private List<ConfAssetGameEffect> _list = new List<ConfAssetGameEffect>();
        [SerializeField] private UIGridPlayerGameEffect _itemPrefab;
        [SerializeField] private RectTransform _itemParent;

        public void OnRestart()
        {
            _list.Clear();
            Refresh();
        }

        private void OnEnable()
        {
            Refresh();
            GameEvent.OnRestart -= OnRestart;
            GameEvent.OnRestart += OnRestart;
            GameEvent.OnSelectGameEffect += OnSelectGameEffect;
        }

        private void OnDisable()
        {
            GameEvent.OnRestart -= OnRestart;
            GameEvent.OnSelectGameEffect -= OnSelectGameEffect;
        }

        /// <summary>
        /// The list keeps repeats, so an effect chosen twice shows two icons.
        /// </summary>
        private void OnSelectGameEffect(ConfAssetGameEffect conf)
        {
            _list.Add(conf);
            Refresh();
        }

        /// <summary>
        /// Old children are queued for destruction before any new item is made, so the loop only
        /// reaches earlier items.
        /// </summary>
        private void Refresh()
        {
            foreach (Transform child in _itemParent)
            {
                Destroy(child.gameObject);
            }

            foreach (var conf in _list)
            {
                var item = Instantiate(_itemPrefab, _itemParent);
                item.SetData(conf);
            }
        }
    }
}
