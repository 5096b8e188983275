/*
 * Derives from CityBuilderCore's ProductionWalkerComponent and adds a public Refresh method that
 * performs no work.
 */
using CityBuilderCore;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 生产行走器组件
    /// 
    /// </summary>
    public class TDProductionWalkerComponent : ProductionWalkerComponent
    {
        public void Refresh()
        {
        }
    }
}
