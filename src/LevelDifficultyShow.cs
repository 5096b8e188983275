/*
 * On Start, activates the scene objects assigned to the game's current level difficulty.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class LevelDifficultyShow : MonoBehaviour
    {
        [SerializeField] private GameObject[] _easy;
        [SerializeField] private GameObject[] _normal;
        [SerializeField] private GameObject[] _hard;
        void Start()
        {
            switch (PersistentSingleton<GameManager>.Instance.LevelDifficulty)
            {
                case LevelDifficulty.Easy:
                    ShowObject(_easy);
                    break;
                case LevelDifficulty.Normal:
                    ShowObject(_normal);
                    break;
                case LevelDifficulty.Hard:
                    ShowObject(_hard);
                    break;
                // Any other difficulty value falls back to the easy set.
                default:
                    ShowObject(_easy);
                    break;
            }
        }

        void ShowObject(GameObject[] objects)
        {
            // Only turns objects on; objects in the other two sets are left in whatever state the
            // scene gives them.
            foreach (var obj in objects)
            {
                obj.SetActive(true);
            }
        }
    }
}
