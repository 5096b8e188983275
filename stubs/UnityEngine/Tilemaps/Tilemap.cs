// Stand-in for Unity's Tilemap, TileBase, Tile, TileData, ITilemap and BoundsInt: tiles held by cell, nothing is drawn.
// Data: a Tilemap has m_cells, [{"position": {"x": 0, "y": 0, "z": 0}, "tile": "@Tiles/Floor"}], and m_cellSize
// (default (1, 1, 1)); the grid's origin is the Tilemap's transform. A Tile asset has m_sprite.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct BoundsInt
    {
        public BoundsInt(Vector3Int position, Vector3Int size)
        {
            this.position = position;
            this.size = size;
        }
        public Vector3Int position { get; set; }
        public Vector3Int size { get; set; }
        public int x => position.x;
        public int y => position.y;
        public override string ToString() => $"Position: {position}, Size: {size}";
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour
    {
        [Serializable]
        public class Cell
        {
            public Vector3Int position;
            public TileBase tile;
        }

        [SerializeField] List<Cell> m_cells = new List<Cell>();
        [SerializeField] Vector3 m_cellSize = Vector3.one;

        /// <summary>The smallest box holding every cell with a tile (z size 1 for a flat map).</summary>
        public BoundsInt cellBounds
        {
            get
            {
                if (m_cells.Count == 0) return new BoundsInt(Vector3Int.zero, Vector3Int.zero);
                var min = new Vector3Int(m_cells.Min(c => c.position.x), m_cells.Min(c => c.position.y), m_cells.Min(c => c.position.z));
                var max = new Vector3Int(m_cells.Max(c => c.position.x), m_cells.Max(c => c.position.y), m_cells.Max(c => c.position.z));
                return new BoundsInt(min, max - min + Vector3Int.one);
            }
        }

        public TileBase GetTile(Vector3Int position) => m_cells.FirstOrDefault(c => c.position == position)?.tile;

        /// <summary>A null tile clears the cell.</summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            m_cells.RemoveAll(c => c.position == position);
            if (tile != null) m_cells.Add(new Cell { position = position, tile = tile });
        }

        /// <summary>The sprite the cell's tile gives through GetTileData, as Unity's renderer would draw it.</summary>
        public Sprite GetSprite(Vector3Int position)
        {
            var tile = GetTile(position);
            if (tile == null) return null;
            var data = new TileData();
            tile.GetTileData(position, new ITilemap(), ref data);
            return data.sprite;
        }

        public Vector3Int WorldToCell(Vector3 world)
        {
            var p = transform.InverseTransformPoint(world);
            return new Vector3Int(Mathf.FloorToInt(p.x / m_cellSize.x), Mathf.FloorToInt(p.y / m_cellSize.y), Mathf.FloorToInt(p.z / m_cellSize.z));
        }

        public Vector3 GetCellCenterWorld(Vector3Int cell) =>
            transform.TransformPoint(new Vector3((cell.x + 0.5f) * m_cellSize.x, (cell.y + 0.5f) * m_cellSize.y, cell.z * m_cellSize.z));

    }

    /// <summary>What Unity's Tilemap hands a tile's GetTileData; callers use none of its members.</summary>
    public class ITilemap
    {
        internal ITilemap() { }
    }

    public struct TileData
    {
        public Sprite sprite { get; set; }
    }

    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
    }

    public class Tile : TileBase
    {
        [SerializeField] Sprite m_sprite;
        public Sprite sprite { get => m_sprite; set => m_sprite = value; }
        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) => tileData.sprite = m_sprite;
    }
}
