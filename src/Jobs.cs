/*
 * Character jobs, explicitly numbered from Warrior (0) to Duelist (3).
 */
namespace ELLEDEX
{
    public enum Jobs
    {
        Warrior=0,
        Archer=1,
        Elementalist=2,
        Duelist=3
    }
}
