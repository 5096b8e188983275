/*
 * Facings uses signed values 1 and -1; PlayerFace uses 0 and 1.
 */
namespace ELLEDEX
{
    public enum Facings
    {
        Right = 1,
        Left = -1,
    }
    public enum PlayerFace
    {
        Left = 0,
        Right = 1
    }
}
