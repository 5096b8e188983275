/*
 * Wraps CityBuilderCore tool switching for building and road builders. Activating one sets the
 * player's building-tool flag, and on non-mobile platforms switches to UI input and pauses time.
 * It also logs and raises an enable event. Deactivation clears the flag, undoes the pause and
 * input change in reverse order, and raises a disable event.
 */
using CityBuilderCore;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 工具管理器
    /// 
    /// </summary>
    public class TDToolsManager : ToolsManager
    {
        public override void ActivateTool(BaseTool tool)
        {
            base.ActivateTool(tool);
            /*建造工具*/
            if (tool is BuildingBuilder || tool is RoadBuilder)
            {
                //防止直接点建筑图标
                PersistentSingleton<PlayerController>.Instance.m_isBuildingTool = true;
                // Only non-mobile builds switch input and pause; on mobile the game keeps running
                // while a builder is active.
                if (!Application.isMobilePlatform)
                {
                    PersistentSingleton<GameManager>.Instance.SwitchUIInput();
                    /*暂停*/
                    PersistentSingleton<GameManager>.Instance.StopTime();
                }

                Debug.Log("激活建筑工具");
                GameEvent.OnBuildingToolEnable.Invoke(tool);
            }
        }

        public override void DeactivateTool(BaseTool tool)
        {
            base.DeactivateTool(tool);
            if (tool is BuildingBuilder || tool is RoadBuilder)
            {
                PersistentSingleton<PlayerController>.Instance.m_isBuildingTool = false;
                if (!Application.isMobilePlatform)
                {
                    /*恢复游戏*/
                    PersistentSingleton<GameManager>.Instance.ResumeTime();
                    // Runs after ResumeTime, so game input returns only once time is running
                    // again, the reverse of the activation order.
                    PersistentSingleton<GameManager>.Instance.SwitchGameInput();
                }

                Debug.Log("取消激活建筑工具");
                GameEvent.OnBuildingToolDisable.Invoke(tool);
            }
        }
    }
}
