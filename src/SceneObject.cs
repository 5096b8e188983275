using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Base of the objects placed in a scene (doors, creatures).
    /// </summary>
    public class SceneObject : MonoBehaviour
    {
    }
}
