/*
 * Equipment quality tiers, numbered implicitly from White (0) to Red (5).
 */
namespace ELLEDEX
{
    public enum EquipQuality
    {
        White,
        Blue,
        Green,
        Purple,
        Gold,
        Red
    }

}
