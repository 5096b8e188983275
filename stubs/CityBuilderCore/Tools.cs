// Stand-in for CityBuilderCore's tools: the tools manager that keeps one tool active, and the building and road builders.
using UnityEngine;
using UnityEngine.InputSystem;

namespace CityBuilderCore
{
    public abstract class BaseTool : MonoBehaviour
    {
    }

    public class BuildingBuilder : BaseTool
    {
        public BuildingInfo BuildingInfo;

        /// <summary>While it is the active tool, a left click places the building's prefab at the mouse, on the whole-unit grid.</summary>
        void Update()
        {
            var tools = Dependencies.Get<ToolsManager>();
            if (tools == null || tools.ActiveTool != this || !Mouse.current.leftButton.wasPressedThisFrame) return;
            var p = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            Instantiate(BuildingInfo.Prefab, new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), 0f), Quaternion.identity);
        }
    }

    public class RoadBuilder : BaseTool
    {
        public Road Road;
    }

    public class ToolsManager : MonoBehaviour
    {
        public BaseTool ActiveTool { get; private set; }

        /// <summary>Makes the tool the active one; a different tool that was active is deactivated first.</summary>
        public virtual void ActivateTool(BaseTool tool)
        {
            if (ActiveTool && ActiveTool != tool) DeactivateTool(ActiveTool);
            ActiveTool = tool;
        }

        public virtual void DeactivateTool(BaseTool tool)
        {
            if (ActiveTool == tool) ActiveTool = null;
        }
    }
}
