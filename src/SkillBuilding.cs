/*
 * Registers a building's active skill with the skill panel while the building is enabled and
 * withdraws it when disabled, reusing one ActiveSkill instance so the panel's reference-based
 * removal finds it.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class SkillBuilding : MonoBehaviour
    {
        [SerializeField]
        private ConfAssetActiveSkill _config;
        [SerializeField]
        private bool _targetPlayer;

        private ActiveSkill _skill;

        private void Awake()
        {
            _skill = new ActiveSkill();
            _skill.m_conf = _config;
            _skill.m_target = this.gameObject.transform;

            if (_targetPlayer)
            {
                // Null when no player controller or player exists.
                _skill.m_target = PersistentSingleton<PlayerController>.Instance?.Player?.transform;
            }
        }

        private void OnEnable()
        {
            GameEvent.OnBuildingActiveSkill(_skill,true);
        }

        private void OnDisable()
        {
            GameEvent.OnBuildingActiveSkill(_skill, false);
        }
    }
}
