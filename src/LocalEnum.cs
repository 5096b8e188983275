/*
 * Locale identifiers, numbered in order from Zh (0) to Tw (9).
 */
namespace ELLEDEX
{
    public enum LocalEnum
    {
        Zh = 0, En = 1, Fr = 2, De = 3, Es = 4, Ru = 5, Ko = 6, Ja = 7, It = 8, Tw = 9
    }
}
