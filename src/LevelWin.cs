/*
 * Tells the level manager the level is passed each time this object is enabled.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class LevelWin : MonoBehaviour
    {
        private void OnEnable()
        {
            SingletonMonoBehaviour<LevelManager>.Instance.Pass();
        }
    }
}
