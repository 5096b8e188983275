/*
 * Switches on listed objects one by one, each after its own wait, then removes this component
 * after a final wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class DelayShow : MonoBehaviour
    {
        public float m_delayDestoryTime;

        private void Start()
        {
            StartCoroutine(Show());
        }

        private void OnDisable()
        {
            // Disabling stops the sequence for good, since Start does not run again on re-enable.
            StopAllCoroutines();
        }

        protected IEnumerator Show()
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                // Waits add up: delays of 1 and 2 show items at 1s and 3s.
                yield return new WaitForSeconds(m_list[i].m_delayTime);
                if (m_list[i].m_gameObject == null)
                {
                    Debug.LogError($"DelayShow 对象为空:{gameObject.name}");
                    continue;
                }
                m_list[i].m_gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(m_delayDestoryTime);
            // Removes only this component; the GameObject stays.
            Destroy(this);
        }

        private void Update()
        {

        }
        public List<DelayItem> m_list = new List<DelayItem>();
    }
}
