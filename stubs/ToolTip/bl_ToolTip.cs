// Stand-in for the bl_ToolTip asset: the one tooltip, holding what it was asked to show.
using UnityEngine;

public class bl_ToolTip : MonoBehaviour
{
    public static bl_ToolTip Instance { get; private set; }

    public bool IsShow { get; private set; }
    public Sprite Icon { get; private set; }
    public string Text { get; private set; } = "";

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    // Callers only pass wait = 0: the tooltip changes at once.
    public void ShowToolTip(bool show, float wait = 0, Sprite s = null, string t = "")
    {
        IsShow = show;
        Icon = s;
        Text = t;
    }
}
