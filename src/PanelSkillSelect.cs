/*
 * Offers random skill categories when enabled, pausing game time and switching to UI input until
 * the panel is disabled again. GetRandomSkillTypes drops the categories the player can no longer
 * use and returns a shuffled subset, one category per grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace ELLEDEX
{
    public class PanelSkillSelect : MonoBehaviour
    {
        [SerializeField] UIGridSkillSelect[] _gridSkillSelects;

        private void OnEnable()
        {
            GameManager.Instance.SwitchUIInput();
            GameManager.Instance.StopTime();
            List<UIGridSkillSelect.SkillType> skills = GetRandomSkillTypes();
            // Needs at least as many categories as grids, because skills[i] is read for every
            // grid.
            for (int i = 0; i < _gridSkillSelects.Length; i++)
            {
                _gridSkillSelects[i].Refresh(skills[i]);
            }
        }

        private void OnDisable()
        {
            GameManager.Instance.ResumeTime();
            GameManager.Instance.SwitchGameInput();
        }

        public static List<UIGridSkillSelect.SkillType> GetRandomSkillTypes(int count = 3)
        {
            var values = new List<UIGridSkillSelect.SkillType>((UIGridSkillSelect.SkillType[])System.Enum.GetValues(typeof(UIGridSkillSelect.SkillType)));

            if (PlayerController.Instance.Player.IsSceneWeaponFull())
            {
                values.Remove(UIGridSkillSelect.SkillType.SceneWeapon);
            }
            if (PlayerController.Instance.Player.IsAttributeWeaponFull())
            {
                values.Remove(UIGridSkillSelect.SkillType.AttributeWeapon);
            }
            if (PlayerController.Instance.Player.HasEffect(GameEffectType.BuildingCount) &&
                PlayerController.Instance.Player.HasEffect(GameEffectType.PlayerLevel) &&
                PlayerController.Instance.Player.HasEffect(GameEffectType.Population) &&
                PlayerController.Instance.Player.HasEffect(GameEffectType.WeaponCount))
            {
                values.Remove(UIGridSkillSelect.SkillType.GameEffect);
            }
            // When too few categories remain, all of them are returned unshuffled in enum order,
            // e.g. a count of 3 with only 3 categories left.
            if (count >= values.Count)
            {
                Debug.LogWarning("请求数量大于或等于枚举总数，返回全部");
                return values;
            }

            // This is a Fisher–Yates shuffle: integer Random.Range excludes its upper bound, so
            // slot i swaps with a random slot from i to the end; e.g. with 4 values, i = 0 picks
            // from 0..3.
            for (int i = 0; i < values.Count; i++)
            {
                int randomIndex = Random.Range(i, values.Count);
                (values[randomIndex], values[i]) = (values[i], values[randomIndex]);
            }

            // The first count entries are distinct, since each category appears once in the
            // shuffled list.
            return values.GetRange(0, count);
        }
    }
}
