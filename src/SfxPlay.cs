/*
 * Plays its one clip as a sound effect through the AudioManager each time the object is enabled.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class SfxPlay : MonoBehaviour
    {
        [SerializeField] private AudioClip _music;

        private void OnEnable()
        {
            PersistentSingleton<GameManager>.Instance.AudioManager.PlaySFX(_music);
        }
    }

}
