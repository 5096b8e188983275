/*
 * Objects implementing this expose one parameterless Reset method.
 */
namespace ELLEDEX
{
    public interface IPoolObject
    {
        void Reset();
    }
}
