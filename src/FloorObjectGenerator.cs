/*
 * Holds spawn settings for monster spawn points, doors and destroyable objects, plus a shared list
 * of occupied areas, and builds the scene hierarchy for those objects. SetGeneratorParent must run
 * before the floor's Tilemap is read, and Clear empties the occupied list so a new layout ignores
 * old areas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
namespace ELLEDEX 
{
	public class FloorObjectGenerator : MonoBehaviour
	{
		[SerializeField]
		private TileObjectGenerator m_monsterSpawnPointPrefabs;
		[SerializeField]
		private TileObjectGenerator m_doorPrefabs;

		private GameObject m_floorParent;
		// 存储占用的区域
		private List<Bounds> m_occupiedBounds = new List<Bounds>();

		[SerializeField]
		private TileObjectGenerator m_destroyablePrefabs;
		private Transform m_rootParent;
		private GameObject m_mechanismParent;
		private GameObject m_doorParent;
		private GameObject m_monsterSpawnParent;
		private GameObject m_destroyableParent;

		public void SetGeneratorParent(Transform rootParent, GameObject floorParent)
		{
			m_rootParent = rootParent;
			m_floorParent = floorParent;
		}

		private GameObject CreateGameObject(Transform parent, string objName)
		{
			// The position is set before the parent, so the new object starts at the parent's
			// world position and keeps that spot when reparented, ending at local zero.
			return new GameObject(objName)
			{
				transform = 
				{
					position = parent.position, 
					parent = parent
				}
			};
		}

		private void CreatePropsParents()
		{
			// Door, MonsterSpawn and Destroyable hang under Mechanism, which is a child of this
			// component's transform.
			m_mechanismParent = CreateGameObject(this.transform, "Mechanism");
			m_doorParent = CreateGameObject(m_mechanismParent.transform, "Door");
			m_monsterSpawnParent = CreateGameObject(m_mechanismParent.transform, "MonsterSpawn");
			m_destroyableParent = CreateGameObject(m_mechanismParent.transform, "Destroyable");
		}

		public void Clear()
		{
			m_occupiedBounds.Clear();
		}

		private void SpawnFloorObject()
		{
			// m_floorParent is only assigned in SetGeneratorParent, so that call has to come
			// first.
			var tilemap = m_floorParent.GetComponent<Tilemap>();
		}
	}
}
