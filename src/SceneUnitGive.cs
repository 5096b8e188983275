/*
 * Adds _giveCount copies of a ship item to the inventory when enabled, then destroys its own
 * GameObject so it gives only once.
 */
using ELLEDEX;
using UnityEngine;

public class SceneUnitGive : MonoBehaviour
{
    [SerializeField]
    ConfAssetItemShip _shipConfig;
    [SerializeField]
    int _giveCount;

    private void OnEnable()
    {
        for (int i = 0; i < _giveCount; i++)
        {
            GameManager.Instance.InventoryManager.AddItem(_shipConfig);
        }
        Destroy(gameObject);
    }
}
