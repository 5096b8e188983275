using System.Collections.Generic;
using ELLEDEX;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Reveals reward objects as kills accumulate and reports progress to the kill-monster panel.
/// </summary>
public class ShowByKillMonster : MonoBehaviour
{
    [System.Serializable]
    public class Item
    {
        public GameObject m_gameObject;
        /// <summary>
        /// This is a kill count on top of the counts of items already shown before it. Counts of 5
        /// and 10 reveal at 5 and then 15 kills.
        /// </summary>
        public int m_count;
        public Sprite m_icon;
        [HideInInspector]
        public bool m_alreadyShow;
    }

    [SerializeField]
    List<Item> _list;
    public List<Item> List => _list;
    /// <summary>
    /// A boss counts as 3 kills. Other character types add nothing but still refresh the check.
    /// </summary>
    int m_deadEnemy = 0;
    void Awake()
    {

    }
    void Start()
    {
        // The panel is given this list in Start, after GameManager exists.
        GameManager.Instance.UIManager.m_panelKillMonster.SetData(this);
    }

    void OnEnable()
    {
        GameEvent.OnEnemyDead += OnEnemyDead;
    }
    void OnDisable()
    {
        GameEvent.OnEnemyDead -= OnEnemyDead;
    }

    void OnEnemyDead(CharacterType type)
    {
        if (type == CharacterType.Enemy)
        {
            m_deadEnemy++;
        }
        else if (type == CharacterType.Boss)
        {
            m_deadEnemy += 3;
        }

        // sum accumulates the counts of items shown, in list order.
        var sum = 0;
        foreach (var item in _list)
        {
            if (item.m_alreadyShow)
            {
                sum += item.m_count;
                continue;
            }
            // Several items can reveal on a single kill. A newly shown item's count joins sum, so
            // each later item is judged on its cumulative threshold.
            if (m_deadEnemy >= item.m_count + sum)
            {
                item.m_gameObject.SetActive(true);
                item.m_alreadyShow = true;
                sum += item.m_count;
                GameEvent.OnShowByKillMonster.Invoke(item);
            }
        }
        GameManager.Instance.UIManager.m_panelKillMonster.Refresh(m_deadEnemy);
    }
}
