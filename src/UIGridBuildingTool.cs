using System.Linq;
using CityBuilderCore;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
    /// <summary>
    /// Build toolbar button for one building. Its tool is the scene's BuildingBuilder for the
    /// building's BuildingInfo. Once that tool places a building, the tool is put away and
    /// OnBuildingCreate is raised, which removes this button.
    /// </summary>
    public class UIGridBuildingTool : MonoBehaviour
    {
        public ConfAssetBuildingData data;

        [SerializeField] private Button m_button;

        private BuildingBuilder m_tool;

        private void Awake()
        {
            m_button.onClick.AddListener(ActiveTool);
        }

        private void OnEnable()
        {
            GameEvent.OnSceneBuildingBuild += OnSceneBuildingBuild;
        }

        private void OnDisable()
        {
            GameEvent.OnSceneBuildingBuild -= OnSceneBuildingBuild;
        }

        public void ActiveTool()
        {
            m_tool = FindObjectsOfType<BuildingBuilder>().First(tool => tool.BuildingInfo == data.BuildingInfo);
            Dependencies.Get<ToolsManager>().ActivateTool(m_tool);
        }

        /// <summary>
        /// A building that appears while this button's tool is active is the one it placed.
        /// </summary>
        private void OnSceneBuildingBuild(SceneBuilding building)
        {
            if (m_tool == null || Dependencies.Get<ToolsManager>().ActiveTool != m_tool)
            {
                return;
            }
            Dependencies.Get<ToolsManager>().DeactivateTool(m_tool);
            GameEvent.OnBuildingCreate.Invoke(data.m_id);
        }
    }
}
