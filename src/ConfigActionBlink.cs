/*
 * Blinks m_object as a configured action: Execute hides and shows it m_times times, waiting
 * m_timeSpan seconds at each step, with all input off until it ends. ParserSelf reads nothing, so
 * only the serialized values count.
 */
using System.Collections;
using System.Xml.Linq;
using UnityEngine;

namespace ELLEDEX
{

    [System.Serializable]
    public class ConfigActionBlink : ConfigAction
    {
        public GameObject m_object; // 闪烁的对象

        public float m_timeSpan = 0.1f;
        public float m_times = 10;


        // 解析差异配置
        override public void ParserSelf(XElement element)
        {
        }

        public override IEnumerator Execute(EventObject obj)
        {
            PersistentSingleton<GameManager>.Instance.InputControl.DisableAllInputs();
            // Each cycle takes 2 × m_timeSpan, so the defaults give 10 cycles over 2 s, and the
            // object always ends active.
            for (int i = 0; i < m_times; i++)
            {
                Debug.Log("消失 " + m_object.name);
                m_object.SetActive(false);
                yield return new WaitForSeconds(m_timeSpan);
                Debug.Log("出现 " + m_object.name);
                m_object.SetActive(true);
                yield return new WaitForSeconds(m_timeSpan);
            }
            PersistentSingleton<GameManager>.Instance.InputControl.EnableGameplayInput();
        }
    }
}
