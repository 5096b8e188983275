/*
 * Picks prefabs from a pool, at random or in wrapping order, and places them on random painted
 * cells of a tilemap so that their rectangles never overlap any box in a shared occupied list. In
 * SpawnObjects, each attempt takes an entry from GetObject, a cell centre from GetRandomPosition
 * and an overlap test from CheckPosition. Every accepted box is added to the list, so later
 * placements avoid it, including placements by other generators given the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
namespace ELLEDEX
{
	[System.Serializable]
	public class ObjectGenerator
	{
		public GameObject m_prefab;
		/// <summary>
		/// Full width and height in world units of the box reserved around the object's centre,
		/// with zero depth.
		/// </summary>
		public Vector2 m_size;
	}
	
	[System.Serializable]
	public class TileObjectGenerator
	{
		/// <summary>
		/// 是否随机生成
		/// </summary>
		public bool m_isRandom;
		
		/// <summary>
		/// 生成池
		/// </summary>
		public List<ObjectGenerator> m_pool;
		
		/// <summary>
		/// 生成最小数量
		/// </summary>
		public int m_minCount;
		
		/// <summary>
		/// 生成最大数量
		/// </summary>
		public int m_maxCount;
		
		/// <summary>
		/// 生成下标(仅在顺序生成中有用)
		/// </summary>
		private int m_genIndex;
		
		/// <summary>
		/// 已经生成的物件数量(仅在顺序生成中有用)
		/// </summary>
		private int m_genCount;
		/// <summary>
		/// 获取GameObject
		/// </summary>
		/// <returns></returns>
		public ObjectGenerator GetObject()
		{
			if (m_isRandom)
			{
				// With int arguments Random.Range excludes its upper end, so any valid index can
				// come out, and an empty pool throws.
				return m_pool[Random.Range(0, m_pool.Count)];
			}
			else // 顺序生成
			{
				m_genCount++;
				//循环生成GameObject
				if (m_genIndex >= m_pool.Count)
				{
					m_genIndex = 0;
				}
				// Wraps to 0 after the last entry, so a pool of 3 yields 0, 1, 2, 0, 1 and so on
				// across calls.
				return m_pool[m_genIndex++];
			}
		}

		private GameObject CreateGameObject(Transform parent, string objName)
		{
			return new GameObject(objName)
			{
				transform = 
				{
					position = parent.position, 
					parent = parent
				}
			};
		}

		public void SpawnObjects(Tilemap tileMap, Transform parent, string objName, List<Bounds> occupiedBounds)
		{
			var parentGameObj = CreateGameObject(parent, objName);
			
			// The +1 makes the maximum reachable: min 2 and max 4 give 2, 3 or 4 objects.
			int generatorCount = Random.Range(m_minCount, m_maxCount + 1);
			int index = 0;
			// Rejected spots are tried again, at most as many times as the map has cells, so a map
			// with no room left ends the loop instead of hanging it.
			int tries = tileMap.cellBounds.size.x * tileMap.cellBounds.size.y;
			while (index < generatorCount && tries > 0)
			{
				var objGenerator = GetObject();
				var randomPos = GetRandomPosition(tileMap);
				var canGenSuccess = CheckPosition(randomPos, objGenerator.m_size, occupiedBounds);
				if (!canGenSuccess)
				{
					tries--;
					continue;
				}

				Object.Instantiate(objGenerator.m_prefab, randomPos, Quaternion.identity, parentGameObj.transform);
				occupiedBounds.Add(GetBoundsAtPosition(randomPos, objGenerator.m_size));
				index++;
			}
		}

		private Vector3 GetRandomPosition(Tilemap tilemap)
		{
			var cellBounds = tilemap.cellBounds;
			Vector3Int cellPosition;
			
			// Keeps redrawing until the cell holds a tile, so only painted cells are returned.
			do
			{
				int randomX = UnityEngine.Random.Range(cellBounds.x, cellBounds.x + cellBounds.size.x);
				int randomY = UnityEngine.Random.Range(cellBounds.y, cellBounds.y + cellBounds.size.y);
				cellPosition = new Vector3Int(randomX, randomY, 0);
            
				// 如果这个位置有地块，就返回它的世界坐标
			} while (!IsCellOccupied(tilemap, cellPosition));

			return tilemap.GetCellCenterWorld(cellPosition);
		}

		private bool IsCellOccupied(Tilemap tilemap, Vector3Int cellPosition)
		{
			// GetTile 返回 TileBase，如果这个位置有瓦片就返回非null值
			return tilemap.GetTile(cellPosition) != null;
		}

		// 检查给定位置是否与已生成物体重叠
		private bool CheckPosition(Vector3 position, Vector2 size, List<Bounds> occupiedBounds)
		{
			Bounds bounds = GetBoundsAtPosition(position, size);
			foreach (Bounds occupiedBound in occupiedBounds)
			{
				// Intersects compares ranges inclusively, so boxes that only touch at an edge are
				// rejected, and zero-depth boxes at the same z still count.
				if (bounds.Intersects(occupiedBound))
					return false;
			}
			return true;
		}

		// 获取给定位置的bounds
		private Bounds GetBoundsAtPosition(Vector3 position, Vector2 size)
		{
			// Bounds takes the full size as extent: size (2,1) at (0,0) spans x from -1 to 1 and y
			// from -0.5 to 0.5.
			return new Bounds(position, new Vector3(size.x, size.y, 0));
		}
		
	}
}
