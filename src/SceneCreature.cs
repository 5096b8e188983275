/*
 * Scene object type that adds nothing to SceneObject.
 */
namespace ELLEDEX
{
    public class SceneCreature : SceneObject
    { }
}
