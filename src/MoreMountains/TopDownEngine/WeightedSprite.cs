/*
 * Pairs a Unity sprite with an integer weight, marked Serializable for Unity.
 */
using UnityEngine;


namespace MoreMountains.TopDownEngine
{
    [System.Serializable]
    public struct WeightedSprite 
    {
        public Sprite Sprite; 
        public int Weight;
    }
}
