/*
 * Keeps a fixed row of ship slots in step with mothership add and remove events: Awake empties
 * every slot, an added conf fills the first empty one, and a removal clears each slot holding that
 * conf.
 */
using ELLEDEX;
using UnityEngine;

public class PanelMotherShip : MonoBehaviour
{
    public UIGridMotherShip[] m_ships;

    private void Awake()
    {
        for (var i = 0; i < m_ships.Length; i++)
        {
            m_ships[i].SetData(null);
        }
    }


    private void OnEnable()
    {
        GameEvent.OnMotherShipAdd += OnMotherShipAdd;
        GameEvent.OnMotherShipRemove += OnMotherShipRemove;
    }

    private void OnDisable()
    {
        GameEvent.OnMotherShipAdd -= OnMotherShipAdd;
        GameEvent.OnMotherShipRemove -= OnMotherShipRemove;
    }


    private void OnMotherShipAdd(ConfAssetItemMotherShip conf)
    {
        // If every slot is already full, the added conf is dropped.
        for (var i = 0; i < m_ships.Length; i++)
        {
            if (!m_ships[i].HasData())
            {
                m_ships[i].SetData(conf);
                break;
            }
        }
    }

    private void OnMotherShipRemove(ConfAssetItemMotherShip conf)
    {
        for (var i = 0; i < m_ships.Length; i++)
        {
            m_ships[i].OnRemove(conf);
        }
    }
}
