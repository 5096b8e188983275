/*
 * Keeps the player's active skills as a numbered row of slots, one grid item per listed skill,
 * pressed by click or by number keys 1 to 9 and 0. Skills arrive when chosen in play, from the
 * starting set once player data loads, and from buildings that register while enabled. Each grid
 * item runs its own checks in OnCast and then calls CastSkill. One-shot skills leave the row when
 * cast, while building skills stay and fire at their target's position.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;

namespace ELLEDEX
{
    public class PanelPlayerActiveSkill : MonoBehaviour
    {
        private List<ActiveSkill> _list = new List<ActiveSkill>();

        [SerializeField]
        private UIGridPlayerActiveSkill _itemPrefab;

        [SerializeField]
        private RectTransform _itemParent;

        private List<UIGridPlayerActiveSkill> _listGrid = new List<UIGridPlayerActiveSkill>();
        /// <summary>
        /// Building skills of a kind already listed, waiting to take over its slot.
        /// </summary>
        private List<ActiveSkill> _sharedList = new List<ActiveSkill>();
        public UnityEngine.Events.UnityEvent OnSkillCast;

        /// <summary>
        /// Empties the row; skills waiting in _sharedList are left untouched.
        /// </summary>
        public void OnRestart()
        {
            Debug.Log("清空 PanelPlayerActiveSkill");

            _list.Clear();
            Refresh();
        }

        private void OnEnable()
        {
            GameEvent.OnSelectActiveSkill += OnSelectActiveSkill;
            GameEvent.OnBuildingActiveSkill += OnBuildActiveSkill;
            // Removing first keeps this handler registered at most once on the restart event.
            GameEvent.OnRestart -= OnRestart;
            GameEvent.OnRestart += OnRestart;
            GameEvent.OnPlayerDataLoaded += OnPlayerDataLoaded;
        }

        private void OnDisable()
        {
            GameEvent.OnSelectActiveSkill -= OnSelectActiveSkill;
            GameEvent.OnBuildingActiveSkill -= OnBuildActiveSkill;
            GameEvent.OnRestart -= OnRestart;
            GameEvent.OnPlayerDataLoaded -= OnPlayerDataLoaded;
        }

        private void OnBuildActiveSkill(ActiveSkill skill, bool isAdd)
        {
            if (isAdd)
            {
                // A second building of a kind already in the row gets no slot of its own and waits
                // in _sharedList, so two such buildings show one slot.
                if (skill.m_conf.m_isBuildingSkill && _list.Exists(x => x.m_conf.m_id == skill.m_conf.m_id))
                {
                    _sharedList.Add(skill);
                    return;
                }

                _list.Add(skill);

                // RefreshAddSkill reads the last entry of _list, so it must follow the Add.
                RefreshAddSkill();
            }
            else
            {
                // A skill waiting on a shared slot just leaves the wait. Removing a listed one hands
                // its slot to a waiting building of the same kind, if one still stands.
                if (_sharedList.Remove(skill))
                    return;
                _list.Remove(skill);
                RefreshDelete(skill);
                // The waiting building re-enters by the add path, so it is appended as the last
                // slot. Find yields null when none waits, and removing null fails, so nothing is
                // re-added.
                var next = _sharedList.Find(x => x.m_conf.m_id == skill.m_conf.m_id);
                if (_sharedList.Remove(next))
                    OnBuildActiveSkill(next, true);
            }
        }

        private void OnSelectActiveSkill(ConfAssetActiveSkill config)
        {
            // No m_target is set here; CastSkill reads m_target only for building skills.
            var data = new ActiveSkill();
            data.m_conf = config;
            _list.Add(data);

            RefreshAddSkill();
        }

        /// <summary>
        /// Matches the grid item by reference to this exact skill instance, then renumbers all
        /// remaining items from 1. Example: deleting slot 2 of three leaves items numbered 1 and 2,
        /// and key 2 now presses the former third slot.
        /// </summary>
        private void RefreshDelete(ActiveSkill skill)
        {
            for (var i = 0; i < _listGrid.Count; i++)
            {
                var skillGrid = _listGrid[i];
                if (skillGrid.Data == skill)
                {
                    _listGrid.RemoveAt(i);
                    Destroy(skillGrid.gameObject);
                    break;
                }
            }

            for (var i = 0; i < _listGrid.Count; i++)
            {
                _listGrid[i].SetIndex(i + 1);
            }
        }

        /// <summary>
        /// Numbers the new item by the list count, so with three skills listed it shows 3 and
        /// answers key 3.
        /// </summary>
        private void RefreshAddSkill()
        {
            var skill = _list[_list.Count - 1];

            var item = Instantiate(_itemPrefab, _itemParent);
            item.SetData(this, skill, _list.Count);
            _listGrid.Add(item);
        }

        /// <summary>
        /// The loop finishes queuing old children for destruction before any new item is
        /// instantiated, so only old items are removed.
        /// </summary>
        private void Refresh()
        {
            _listGrid.Clear();

            foreach (Transform child in _itemParent)
            {
                Destroy(child.gameObject);
            }

            for (var i = 0; i < _list.Count; i++)
            {
                var skill = _list[i];

                var item = Instantiate(_itemPrefab, _itemParent);
                item.SetData(this, skill, i + 1);
                _listGrid.Add(item);
            }
        }

        /// <summary>
        /// A one-shot skill fires without a position and then leaves both lists; a building skill
        /// fires at m_target and keeps its slot.
        /// </summary>
        public void CastSkill(ActiveSkill skill)
        {
            if (!skill.m_conf.m_isBuildingSkill)
            {
                skill.m_conf.Cast();
                _list.Remove(skill);
                RefreshDelete(skill);
            }
            else
            {
                skill.m_conf.Cast(skill.m_target.position);
            }

            OnSkillCast?.Invoke();
        }

        private void Update()
        {
            // 使用新的 Input System 检测按键
            var keyboard = Keyboard.current;
            if (keyboard == null) return;

            // Only one key counts per frame; when several are pressed together, the earliest in
            // this chain wins, and key 0 reaches the tenth slot.
            if (keyboard.digit1Key.wasPressedThisFrame)
            {
                ReleaseSkill(0);
            }
            else if (keyboard.digit2Key.wasPressedThisFrame)
            {
                ReleaseSkill(1);
            }
            else if (keyboard.digit3Key.wasPressedThisFrame)
            {
                ReleaseSkill(2);
            }
            else if (keyboard.digit4Key.wasPressedThisFrame)
            {
                ReleaseSkill(3);
            }
            else if (keyboard.digit5Key.wasPressedThisFrame)
            {
                ReleaseSkill(4);
            }
            else if (keyboard.digit6Key.wasPressedThisFrame)
            {
                ReleaseSkill(5);
            }
            else if (keyboard.digit7Key.wasPressedThisFrame)
            {
                ReleaseSkill(6);
            }
            else if (keyboard.digit8Key.wasPressedThisFrame)
            {
                ReleaseSkill(7);
            }
            else if (keyboard.digit9Key.wasPressedThisFrame)
            {
                ReleaseSkill(8);
            }
            else if (keyboard.digit0Key.wasPressedThisFrame)
            {
                ReleaseSkill(9);
            }
        }

        /// <summary>
        /// An index past the row logs the one-based slot number, so pressing 4 with three slots
        /// warns about slot 4.
        /// </summary>
        private void ReleaseSkill(int index)
        {
            if (index < 0 || index >= _listGrid.Count)
            {
                Debug.LogWarning($"技能槽 {index + 1} 为空");
                return;
            }

            var skillGrid = _listGrid[index];
            if (!skillGrid)
            {
                return;
            }

            skillGrid.OnCast();
        }

        public void OnPlayerDataLoaded()
        {
            _list.Clear();

            var skills = PersistentSingleton<GameManager>.Instance.m_initActiveSkill;
            for (int i = 0; i < skills.Count; i++)
            {
                var conf = skills[i];

                var data = new ActiveSkill();
                data.m_conf = conf;

                _list.Add(data);
            }

            Refresh();
        }
    }
}
