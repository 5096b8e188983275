// Stand-in for Behavior Designer's runtime: a behavior tree component that runs the tasks its data lists, in sequence,
// and its Wait task.
using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>A task in the data: its type's full name, and its field values as JSON in JsonUtility's form.</summary>
    [Serializable]
    public class TaskEntry
    {
        public string type;
        public string fields;
    }

    /// <summary>
    /// At Start, creates its tasks and calls OnAwake on each. Then each Update ticks the current task: OnStart
    /// when it begins, then OnUpdate; Success moves to the next task on the next Update, Failure ends the pass.
    /// At the end of a pass the tree starts over if restartWhenComplete, otherwise it stops.
    /// </summary>
    public class BehaviorTree : MonoBehaviour
    {
        public List<TaskEntry> tasks = new List<TaskEntry>();
        public bool restartWhenComplete;

        List<Task> m_tasks = new List<Task>();
        int m_index;
        bool m_running;

        void Start()
        {
            m_tasks = tasks.Select(Create).Where(t => t != null).ToList();
            foreach (var t in m_tasks) t.OnAwake();
        }

        void Update()
        {
            if (m_tasks.Count == 0) return;
            if (m_index >= m_tasks.Count)
            {
                if (!restartWhenComplete) return;
                m_index = 0;
            }
            var task = m_tasks[m_index];
            if (!m_running)
            {
                m_running = true;
                task.OnStart();
            }
            var status = task.OnUpdate();
            if (status == TaskStatus.Running) return;
            m_running = false;
            m_index = status == TaskStatus.Failure ? m_tasks.Count : m_index + 1;
        }

        Task Create(TaskEntry entry)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(entry.type ?? "")).FirstOrDefault(t => t != null);
            if (type == null || type.IsAbstract || !typeof(Task).IsAssignableFrom(type))
            {
                Debug.LogError($"BehaviorTree '{name}': '{entry.type}' is not a task type.");
                return null;
            }
            var task = (Task)Activator.CreateInstance(type);
            if (!string.IsNullOrEmpty(entry.fields))
            {
                JsonUtility.FromJsonOverwrite(entry.fields, task);
                // A GameObject field names an object under the tree's own, as "#Child/Path".
                foreach (var p in Newtonsoft.Json.Linq.JObject.Parse(entry.fields).Properties())
                    if (type.GetField(p.Name) is System.Reflection.FieldInfo f && f.FieldType == typeof(GameObject) && ((string)p.Value).StartsWith("#"))
                        f.SetValue(task, transform.Find(((string)p.Value).Substring(1))?.gameObject);
            }
            task.Owner = this;
            return task;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        public BehaviorTree Owner { get; internal set; }
        public GameObject gameObject => Owner.gameObject;
        public Transform transform => Owner.transform;

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public abstract class Action : Task
    {
    }

    /// <summary>Running until waitTime seconds have passed since it started.</summary>
    public class Wait : Action
    {
        public float waitTime = 1f;
        float m_start;

        public override void OnStart() => m_start = Time.time;
        public override TaskStatus OnUpdate() => Time.time - m_start >= waitTime ? TaskStatus.Success : TaskStatus.Running;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) => Category = category;
        public string Category { get; }
    }
}
