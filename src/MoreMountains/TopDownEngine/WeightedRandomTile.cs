using UnityEngine;
using UnityEngine.Tilemaps;

namespace MoreMountains.TopDownEngine
{
    [System.Serializable]
    public class WeightedRandomTile : Tile
    {
        [SerializeField]
        public WeightedSprite[] Sprites;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            base.GetTileData(position, tilemap, ref tileData);

            // With no sprites, the tile keeps the sprite the base call set.
            if (Sprites == null || Sprites.Length == 0)
            {
                return;
            }

            //we're saving the RNG state to restore it after, to avoid all random sprite tilemaps to become the same
            //at any rate, it's provider independant, while still staying deterministic for a given tilemap position
            var state = Random.state;

            // The seed comes from the cell coordinates only, so a cell always gets the same sprite
            // on every redraw.
            long key = position.x;
            key = key + 2882343476L + (key << 15);
            key = (key + 159903659L) ^ (key >> 11);
            key = key ^ position.y;
            key = key + 1185682173L + (key << 7);
            key = (key + 3197579439L) ^ (key << 11);

            Random.InitState((int)key);

            var totalWeight = 0;
            foreach (var s in Sprites)
            {
                totalWeight += s.Weight;
            }

            // The int overload excludes the max, so rnd runs 0 to totalWeight-1. Example: weights
            // 1 and 3 give rnd 0 for the first sprite and 1 to 3 for the second. If all weights
            // are 0, nothing is picked.
            var rnd = Random.Range(0, totalWeight);
            foreach (var s in Sprites)
            {
                rnd -= s.Weight;
                if (rnd < 0)
                {
                    tileData.sprite = s.Sprite;
                    break;
                }
            }

            Random.state = state;
        }
    }
}
