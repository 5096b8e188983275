/*
 * Paints one tile type with the left mouse button: a press paints the cell under the cursor and
 * starts a drag, held frames fill the cells from the last painted cell to the current one, and
 * release ends it.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
namespace ELLEDEX.Builder
{
    public class TilemapPainter : MonoBehaviour
    {
        public Tilemap tilemap;
        public TileBase tileToPaint;
        private Vector3Int startPos;
        private bool isDragging;
        [SerializeField] Camera m_mainCamera;
        void Awake()
        {
            
        }
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 mousePos = m_mainCamera.ScreenToWorldPoint(Input.mousePosition);
                startPos = tilemap.WorldToCell(mousePos);
                tilemap.SetTile(startPos, tileToPaint);
                // Held-button painting runs only after a press seen by this component.
                isDragging = true;
            }

            if (Input.GetMouseButton(0) && isDragging)
            {
                Vector3 mousePos = m_mainCamera.ScreenToWorldPoint(Input.mousePosition);
                Vector3Int currentPos = tilemap.WorldToCell(mousePos);

                // Writes only when the cursor changes cell. A fast drag can jump several cells in
                // one frame, so each cell on the line from the last one is painted.
                if (currentPos != startPos)
                {
                    // Steps is the larger axis distance, so each step moves at most one cell per
                    // axis; from (0,0) to (3,1) the three steps round to (1,0), (2,1) and (3,1).
                    int steps = Mathf.Max(Mathf.Abs(currentPos.x - startPos.x), Mathf.Abs(currentPos.y - startPos.y));
                    for (int i = 1; i <= steps; i++)
                        tilemap.SetTile(Vector3Int.RoundToInt(Vector3.Lerp(startPos, currentPos, (float)i / steps)), tileToPaint);
                    startPos = currentPos;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                isDragging = false;
            }
        }
    }
}
