// Stand-in for CityBuilderCore's tools: the tools manager that keeps one tool active, and the building and road builders.
using UnityEngine;

namespace CityBuilderCore
{
    public abstract class BaseTool : MonoBehaviour
    {
    }

    public class BuildingBuilder : BaseTool
    {
        public BuildingInfo BuildingInfo;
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
