/*
 * Fills the end-of-level result panel each time it is enabled. It also computes a score, pays it
 * out as Tech money, saves, and reports the score through GameEvent.OnTotalScore.
 */
using ELLEDEX;
using TurnTheGameOn.Timer;
using UnityEngine;
using UnityEngine.UI;

public class LevelResult : MonoBehaviour
{
    public Text 击杀领主, 本局用时, 获得资源, 击杀敌军, 配件补给, 建筑留存, 分数总计;
    public Text time;
    public Timer timer;
    public Button buttonClose;

  


    public void OnEnable()
    {
        int deadEnemy = LevelManager.Instance.DeadEnemy;
        int deadBoss = LevelManager.Instance.DeadBoss;
        long goldAmount = LevelManager.Instance.GoldAmount;
        击杀敌军.text = deadEnemy.ToString();
        建筑留存.text = UnitFactoryManager.Instance.BuildingCount.ToString();
        配件补给.text = PlayerController.Instance.Player.WeaponCount.ToString();
        获得资源.text = goldAmount.ToString();
        击杀领主.text = deadBoss.ToString();
        本局用时.text = timer.GetElapsedTimeString();
        // Only buildings, weapons and bosses count toward the score; kills and gold are shown but
        // not scored. For example, 3 buildings, 4 weapons and 1 boss give 300 + 40 + 500 = 840.
        long totalScore = UnitFactoryManager.Instance.BuildingCount * 100 + PlayerController.Instance.Player.WeaponCount * 10 + deadBoss * 500;
        GameManager.Instance.MoneyManager.AddMoney(MoneyType.Tech, totalScore);
        GameManager.Instance.Save();
        分数总计.text = totalScore.ToString();
        // The score is narrowed to int for the event.
        GameEvent.OnTotalScore.Invoke((int)totalScore);

        bool playerDead = PlayerController.Instance.Player.IsDead();
        buttonClose.interactable = !playerDead;
    }

    private void OnDisable()
    {
        LevelManager.Instance.ClosePass();
    }
}
