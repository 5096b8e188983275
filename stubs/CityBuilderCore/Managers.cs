// Stand-in for CityBuilderCore's managers: the dependency lookup, the game manager that saves and loads the
// map as JSON under Application.persistentDataPath, and the road, score and walker bases the game extends.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CityBuilderCore
{
    /// <summary>Finds a manager or service by type (a class or an interface) among the scene's objects, and keeps it until it is destroyed.</summary>
    public static class Dependencies
    {
        static readonly Dictionary<System.Type, Object> s_found = new Dictionary<System.Type, Object>();

        public static T Get<T>() where T : class
        {
            if (s_found.TryGetValue(typeof(T), out var known) && known) return known as T;
            var found = Object.FindObjectOfType(typeof(T));
            if (found) s_found[typeof(T)] = found;
            return found as T;
        }
    }

    public interface IGameSaver
    {
        void Save();
    }

    /// <summary>
    /// Saves the map, each building with its id, position and storage, to CitySaves/NAME.json under
    /// Application.persistentDataPath. Loading gives each building found at its saved id and position its
    /// saved storage (one not in the scene is placed again from the prefab of the scene's builder for its id),
    /// then raises OnLoadComplete(true); with no readable save it raises OnLoadComplete(false).
    /// </summary>
    public class DefaultGameManager : MonoBehaviour, IGameSaver
    {
        public event System.Action<bool> OnLoadComplete;

        protected virtual void Start()
        {
        }

        public virtual void Save() => SaveNamed("Quick");

        public void SaveNamed(string name)
        {
            var save = new CitySave();
            foreach (var b in FindObjectsOfType<Building>(true))
            {
                save.buildings.Add(new BuildingSave
                {
                    id = b.BuildId,
                    position = b.transform.position,
                    storage = b.Storage.Where(q => q.Item).Select(q => new ItemSave { item = q.Item.name, quantity = q.Quantity }).ToList(),
                });
            }
            var file = SaveFile(name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonUtility.ToJson(save, true));
        }

        public void LoadNamed(string name)
        {
            var file = SaveFile(name);
            CitySave save = null;
            try
            {
                if (File.Exists(file)) save = JsonUtility.FromJson<CitySave>(File.ReadAllText(file));
            }
            catch (System.Exception e)
            {
                Debug.LogError($"Could not read the save '{file}': {e.Message}");
            }
            if (save != null) Restore(save);
            OnLoadComplete?.Invoke(save != null);
        }

        static string SaveFile(string name) => Path.Combine(Application.persistentDataPath, "CitySaves", name + ".json");

        static void Restore(CitySave save)
        {
            var live = FindObjectsOfType<Building>(true).ToList();
            foreach (var record in save.buildings)
            {
                var b = live.FirstOrDefault(x => x.BuildId == record.id && (x.transform.position - record.position).sqrMagnitude < 1E-4f);
                var prefab = b == null ? FindObjectsOfType<BuildingBuilder>(true).Select(t => t.BuildingInfo?.Prefab).FirstOrDefault(p => p && p.BuildId == record.id) : null;
                if (prefab) b = Instantiate(prefab, record.position, Quaternion.identity);
                else if (b == null)
                {
                    Debug.LogWarning($"Save: no building {record.id} at {record.position} to restore.");
                    continue;
                }
                live.Remove(b);
                foreach (var q in b.Storage.Where(q => q.Item))
                    q.Quantity = record.storage.FirstOrDefault(s => s.item == q.Item.name)?.quantity ?? 0;
            }
        }

        [System.Serializable]
        class CitySave
        {
            public List<BuildingSave> buildings = new List<BuildingSave>();
        }

        [System.Serializable]
        class BuildingSave
        {
            public int id;
            public Vector3 position;
            public List<ItemSave> storage = new List<ItemSave>();
        }

        [System.Serializable]
        class ItemSave
        {
            public string item;
            public int quantity;
        }
    }

    public class DefaultRoadManager : MonoBehaviour
    {
        /// <summary>Called for each road added to the map.</summary>
        protected virtual void OnAdd(Road road)
        {
        }
    }

    public class DefaultScoresCalculator : MonoBehaviour
    {
    }

    public class ProductionWalkerComponent : MonoBehaviour
    {
    }
}
