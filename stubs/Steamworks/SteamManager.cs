// Stand-in for the SteamManager script: Initialized is true while a SteamManager component has run its Awake.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager s_instance;

    public static bool Initialized => s_instance;

    void Awake()
    {
        if (!s_instance) s_instance = this;
    }

    void OnDestroy()
    {
        if (s_instance == this) s_instance = null;
    }
}
