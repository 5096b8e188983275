using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 对话面板
    /// </summary>
    public class PanelDialog : MonoBehaviour
    {
    }
}
