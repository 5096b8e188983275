/*
 * Empty component that Projectile looks up in Awake and keeps.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class ProjectileDamage : MonoBehaviour
    {
    }
}
