using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 玩家持有的一个主动技能；建筑技能在 m_target 的位置释放
    /// </summary>
    public class ActiveSkill
    {
        public ConfAssetActiveSkill m_conf;
        public Transform m_target;
    }
}
