/*
 * Raises GameEvent.OnBuildingBase with true when this object is enabled and false when it is
 * disabled.
 */
using UnityEngine;

namespace ELLEDEX
{
public class BuildingBase: MonoBehaviour
{
    private void OnEnable()
    {
       GameEvent.OnBuildingBase.Invoke(true);
    }

    private void OnDisable()
    {
        GameEvent.OnBuildingBase.Invoke(false);
    }
}
}
