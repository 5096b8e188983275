// Stand-in for CityBuilderCore's buildings, items, costs, roads and scores: the data the game reads from them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CityBuilderCore
{
    /// <summary>A building on the map: its config id and the items its storage holds.</summary>
    public class Building : MonoBehaviour
    {
        public int BuildId;
        public List<ItemQuantity> Storage = new List<ItemQuantity>();

        /// <summary>Removes the building from the map (at the end of the frame).</summary>
        public void Terminate() => Destroy(gameObject);
    }

    public class Item : ScriptableObject
    {
        /// <summary>The quantity of this item held in the storage of every building on the map.</summary>
        public int GetGlobalQuantity() =>
            FindObjectsOfType<Building>(true).SelectMany(b => b.Storage).Where(q => q.Item == this).Sum(q => q.Quantity);
    }

    [Serializable]
    public class ItemQuantity
    {
        public Item Item;
        public int Quantity;
    }

    public class BuildingInfo : ScriptableObject
    {
        public Building Prefab;
        public ItemQuantity[] Cost = new ItemQuantity[0];
    }

    public class Road : ScriptableObject
    {
        public ItemQuantity[] Cost = new ItemQuantity[0];
    }

    public class Score : ScriptableObject
    {
    }
}
