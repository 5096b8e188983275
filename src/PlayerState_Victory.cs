/*
 * On entry, plays one clip chosen at random from voice through the player.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class PlayerState_Victory : PlayerState
    {
        [SerializeField] private AudioClip[] voice;
        public override void Enter()
        {
            base.Enter();
            player.PlayOneShot(voice[Random.Range(0, voice.Length)]);
        }
    }
}
