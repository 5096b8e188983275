/*
 * Tracks the tasks left in a level. Each task-complete event removes the matching task ids, and
 * once none remain, the level-passed event fires with this level's mask and the player's race.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class LevelTaskManager : MonoBehaviour
    {
        [Serializable]
        public class LevelTask
        {
            public string Name;
            public int Id;
        }

        [SerializeField] private LevelPassMask _levelName;
        [SerializeField] private List<LevelTask> _tasks;

        private void OnEnable()
        {
            GameEvent.OnLevelTaskComplete += OnLevelTaskComplete;
        }

        private void OnDisable()
        {
            GameEvent.OnLevelTaskComplete -= OnLevelTaskComplete;
        }

        private void OnLevelTaskComplete(int taskId)
        {
            // Removes every task with that id, so duplicate ids are cleared together; an unknown
            // id removes nothing.
            _tasks.RemoveAll(x => x.Id == taskId);
            if (_tasks.Count == 0)
            {
                var race = PersistentSingleton<PlayerController>.Instance.Player.Race;
                GameEvent.OnLevelPassed.Invoke(_levelName, race); 
            }
        }
    }

}
