/*
 * Trains units one at a time from a first-in, first-out queue. EnqueueSoldier adds the configured
 * prefab and starts TrainRoutine only when no training is running, so a second routine is not
 * started while one is working, and prefabs added during training are picked up by the same loop.
 * For each queued prefab, the routine raises m_trainProgress from 0 toward 1 over m_trainTime
 * seconds, then spawns the prefab at m_spawnPoint and resets the progress. Clicking the barracks
 * opens the unit-build panel and binds it to this barracks.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;

namespace ELLEDEX
{
public class Barracks : MonoBehaviour
{
    public GameObject m_unitPrefab; // 士兵预制体
    public Transform m_spawnPoint; // 出生点
    public Sprite m_unitSprite;
    public string m_unitName;
    public long m_unitPrice;
    
    public float m_trainTime = 3f; // 训练时长（秒）
    public Queue<GameObject> m_buildQueue = new Queue<GameObject>();
    
    private bool m_isTraining; // 是否正在生产
    public float m_trainProgress = 0f; // 当前训练进度（0~1）

    // 按钮调用：点击生产 1 个士兵
    public void EnqueueSoldier()
    {
        m_buildQueue.Enqueue(m_unitPrefab);
        Debug.Log("士兵加入训练队列，当前数量：" + m_buildQueue.Count);

        // 没在训练就开始训练
        if (!m_isTraining)
        {
            StartCoroutine(TrainRoutine());
        }
    }

    // 后台训练流程
    private IEnumerator TrainRoutine()
    {
        m_isTraining = true;

        // The queue is re-checked after every spawn, so soldiers enqueued while this loop runs are
        // trained without a new coroutine.
        while (m_buildQueue.Count > 0)
        {
            // 等待训练时间（进度条会读取这个）
            float timer = 0;
            while (timer < m_trainTime)
            {
                timer += Time.deltaTime;
                // With m_trainTime 3 and 1.5 seconds elapsed, progress is 0.5. The last frame can
                // push it slightly above 1 because timer overshoots before the loop exits.
                m_trainProgress = timer / m_trainTime;
                yield return null;
            }

            // 出兵！
            Instantiate(m_buildQueue.Dequeue(), m_spawnPoint.position, Quaternion.identity);
            Debug.Log("训练完成，剩余：" + m_buildQueue.Count);

            // 进度归零（准备下一个）
            m_trainProgress = 0;
        }

        m_isTraining = false;
    }

    private void OnMouseDown()
    {
        PanelBuildUnit panel = PersistentSingleton<GameManager>.Instance.UIManager.Open("PanelBuildUnit") as  PanelBuildUnit;
        panel.SetData(this);
    }
}
}
