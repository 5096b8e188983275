using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// The object that runs an event's actions, one after another.
    /// </summary>
    public class EventObject : MonoBehaviour
    {
        [SerializeReference] public List<ConfigAction> m_actions = new List<ConfigAction>();

        public void Execute()
        {
            StartCoroutine(Run());
        }

        IEnumerator Run()
        {
            foreach (var action in m_actions)
            {
                yield return action.Execute(this);
            }
        }
    }

    /// <summary>
    /// One action of an event: its own settings come from the event's XML, and it runs as a
    /// coroutine of the event object.
    /// </summary>
    [System.Serializable]
    public abstract class ConfigAction
    {
        public virtual void ParserSelf(XElement element)
        {
        }

        public abstract IEnumerator Execute(EventObject obj);
    }

    /// <summary>
    /// Loads another scene (an Addressables key) and puts the player at a position there.
    /// </summary>
    [System.Serializable]
    public class ConfigActionChangeScene : ConfigAction
    {
        public string m_sceneName;
        public Vector3 m_position;

        public override IEnumerator Execute(EventObject obj)
        {
            yield return PersistentSingleton<GameManager>.Instance.ChangeScene(this);
        }
    }
}
