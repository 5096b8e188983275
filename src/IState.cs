/*
 * State contract with Enter and Exit hooks and separate logic and physics updates.
 */
namespace ELLEDEX
{
    public interface IState
    {
        void Enter();
        void Exit();
        void LogicUpdate();
        void PhysicUpdate();
    }
}
