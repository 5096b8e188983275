/*
 * A loot pickup that adds nothing to the base pickup behavior.
 */
namespace ELLEDEX
{
    public class MissilePickUp : LootItem
    {
        protected override void PickUp()
        {
            base.PickUp();
        }
    }
}
