/*
 * Keeps a UI slider, PlayerPrefs and GameManager.LevelDifficulty in step. Awake loads the saved
 * difficulty into all three, and each slider change writes it back and saves at once.
 */
using ELLEDEX;
using UnityEngine;
using UnityEngine.UI;

public class LevelSlider : MonoBehaviour
{
    [SerializeField]
    Slider _sliderLevelDifficulty;
    const string KEY = "STAR_LORD_LEVEL_DIFFICULTY";
    private void Awake()
    {
        // The first run defaults to Easy. The slider's range must include every stored value.
        var levelDifficulty = PlayerPrefs.GetInt(KEY, (int)LevelDifficulty.Easy);
        _sliderLevelDifficulty.value = levelDifficulty;
        GameManager.Instance.LevelDifficulty = (LevelDifficulty)levelDifficulty;
        // A stored None is mapped to Easy only in GameManager; the slider and the saved value keep
        // None.
        if (GameManager.Instance.LevelDifficulty == LevelDifficulty.None)
        {
            GameManager.Instance.LevelDifficulty = LevelDifficulty.Easy;
        }
        // The listener is added after the value is set, so loading does not trigger a write.
        _sliderLevelDifficulty.onValueChanged.AddListener(OnValueChanged);
    }

    private void OnValueChanged(float value)
    {
        // The cast truncates, so 2.7 becomes 2.
        int intValue = (int)value; 
        GameManager.Instance.LevelDifficulty = (LevelDifficulty)intValue;
        PlayerPrefs.SetInt(KEY, intValue);
        PlayerPrefs.Save();
    }
}
