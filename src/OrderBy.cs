/*
 * Sort direction, with implicit values ASC as 0 and DESC as 1.
 */
namespace ELLEDEX
{
    public enum OrderBy
    {
        ASC,
        DESC 
    }
}
