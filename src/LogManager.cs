/*
 * Passes debug and error messages straight on to Unity's console, adding no formatting.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class LogManager : MonoBehaviour
    {
        public void DebugLog(string msg)
        {
            Debug.Log(msg);
        }

        public void ErrorLog(string msg)
        {
            Debug.LogError(msg);
        }
    }
}
