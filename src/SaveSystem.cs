/*
 * Static helpers that write objects as JSON with JsonUtility, read them back and manage .data
 * files under the persistent data path. File errors are swallowed: writes and deletes fail
 * silently and loads return null.
 */
using System;
using System.IO;
using UnityEngine;

namespace ELLEDEX
{
    public static class SaveSystem
    {
        public static void Save(string saveFileName, object data)
        {
            string json = JsonUtility.ToJson(data);
            // The name is combined directly with persistentDataPath, with no Save folder or .data
            // extension added; a rooted path such as one from GetSaveFileName passes through
            // unchanged, since Path.Combine returns a rooted second argument as is.
            string path = Path.Combine(Application.persistentDataPath, saveFileName);

            try
            {
                File.WriteAllText(path, json);
            }
            catch (Exception)
            {
            }
        }

        public static T Load<T>(string saveFileName) where T : class
        {
            // Load, delete and existence checks expand a bare name the same way: "slot1" becomes
            // persistentDataPath/Save/slot1.data.
            string path = Application.persistentDataPath + "/Save/" + saveFileName + ".data";

            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                // Any read or parse exception returns null, the same as a missing file.
                var saveObject = JsonUtility.FromJson<T>(File.ReadAllText(path));
                Debug.Log("Successfully load data from " + path + ".");
                return saveObject;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void DeleteAllSaveFiles()
        {
            string directoryPath = Application.persistentDataPath + "/Save";

            try
            {
                if (Directory.Exists(directoryPath))
                {
                    // Only .data files are removed; the folder and other files stay.
                    string[] files = Directory.GetFiles(directoryPath, "*.data");
                    foreach (string file in files)
                    {
                        File.Delete(file);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        
        public static void DeleteSaveFile(string saveFileName)
        {
            string path = Application.persistentDataPath + "/Save/" + saveFileName + ".data";
            try
            {
                File.Delete(path);
            }
            catch (Exception)
            {
            }
        }

        public static bool SaveFileExists(string saveFileName)
        {
            return File.Exists(Application.persistentDataPath + "/Save/" + saveFileName + ".data");
        }

        public static string GetSaveFileName(string name)
        {
            // Creates the Save folder on demand so a following write has a folder to go into.
            if (Directory.Exists(Application.persistentDataPath + "/Save") == false)
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Save");
            }

            return Application.persistentDataPath + "/Save/" + name + ".data";
        }
    }
}
