/*
 * Shows a tooltip for an active skill, ship or building. Each Open overload activates the panel,
 * fills the current-level and next-level rows from the same config and sets the description; Close
 * clears the text and hides the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    public class PanelTip : MonoBehaviour
    {


        [SerializeField] TextMeshProUGUI  _textDesc;

        [SerializeField] UITipAttribute _currentLevel;
        [SerializeField] UITipAttribute _nextLevel;


        public void Open(ConfAssetSpawnAtSelf activeSkill)
        {
            gameObject.SetActive(true);
            _currentLevel.OpenCurrentLevel(activeSkill);
            _nextLevel.OpenNextLevel(activeSkill);
            _textDesc.text = activeSkill.Desc;

        }

        public void Open(ConfAssetItemShip ship)
        {
            gameObject.SetActive(true);
            _currentLevel.OpenCurrentLevel(ship);
            _nextLevel.OpenNextLevel(ship);
            _textDesc.text = ship.Desc;
        }

        public void Open(ConfAssetBuildingData building)
        {
            gameObject.SetActive(true);
            _currentLevel.OpenCurrentLevel(building);
            _nextLevel.OpenNextLevel(building);
            _textDesc.text = building.Desc;
        }

        public void Close()
        {
            // The description is emptied on close so no old text remains while the panel is
            // hidden.
            _textDesc.text = "";
            gameObject.SetActive(false);
        }
    
    
    }
}
