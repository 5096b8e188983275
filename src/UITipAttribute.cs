using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Tech stats of one level in the tech tip: the current level, or the next one with its cost.
    /// At max level there is no next level, and the next-level block hides.
    /// </summary>
    public class UITipAttribute : MonoBehaviour
    {
        [SerializeField] private UINameValue _rowLevel;
        [SerializeField] private UINameValue _rowHp;
        [SerializeField] private UINameValue _rowAttack;
        [SerializeField] private UINameValue _rowMp;
        [SerializeField] private UINameValue _rowCoolDown;
        [SerializeField] private UINameValue _rowCost;

        private TechManager TechManager => PersistentSingleton<GameManager>.Instance.TechManager;

        public void OpenCurrentLevel(ConfAssetSpawnAtSelf activeSkill)
        {
            Open(TechManager.GetLevel(activeSkill));
            _rowMp.Open($"{activeSkill.GetCostMp()}");
            _rowCoolDown.Open($"{activeSkill.GetCoolDown()}");
        }

        public void OpenNextLevel(ConfAssetSpawnAtSelf activeSkill)
        {
            var data = activeSkill.GetNextLevelData();
            if (data == null)
            {
                gameObject.SetActive(false);
                return;
            }
            Open(data.m_level);
            _rowMp.Open($"{data.m_mp}");
            _rowCoolDown.Open($"{data.m_coolDown}");
            _rowCost.Open($"{data.m_amount}");
        }

        /// <summary>
        /// A ship's tech attributes grow by m_attributesTech per level.
        /// </summary>
        public void OpenCurrentLevel(ConfAssetItemShip ship)
        {
            OpenShip(ship, TechManager.GetLevel(ship));
        }

        public void OpenNextLevel(ConfAssetItemShip ship)
        {
            if (ship.IsMaxLevel())
            {
                gameObject.SetActive(false);
                return;
            }
            OpenShip(ship, TechManager.GetLevel(ship) + 1);
            _rowCost.Open($"{ship.GetNextLevelMoney()}");
        }

        public void OpenCurrentLevel(ConfAssetBuildingData building)
        {
            Open(TechManager.GetLevel(building));
            _rowHp.Open($"{building.GetMaxHp()}");
        }

        public void OpenNextLevel(ConfAssetBuildingData building)
        {
            if (building.IsMaxLevel())
            {
                gameObject.SetActive(false);
                return;
            }
            int level = TechManager.GetLevel(building) + 1;
            Open(level);
            _rowHp.Open($"{level * building.m_hp}");
            _rowCost.Open($"{building.GetNextLevelMoney()}");
        }

        private void OpenShip(ConfAssetItemShip ship, int level)
        {
            Open(level);
            _rowHp.Open($"{ship.m_attributesTech.GetAttributeValue(CharacterAttributeName.HpMax) * level}");
            _rowAttack.Open($"{ship.m_attributesTech.GetAttributeValue(CharacterAttributeName.AttackPower) * level}");
        }

        /// <summary>
        /// Shows the block with only its level row; each caller opens the rows it has.
        /// </summary>
        private void Open(int level)
        {
            gameObject.SetActive(true);
            _rowHp.Close();
            _rowAttack.Close();
            _rowMp.Close();
            _rowCoolDown.Close();
            _rowCost.Close();
            _rowLevel.Open($"{level}");
        }
    }
}
