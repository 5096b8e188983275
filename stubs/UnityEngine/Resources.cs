// Stand-in for UnityEngine.Resources: loads from the same data root as every other asset (AssetData).
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => AssetData.Load(path);
        public static T Load<T>(string path) where T : Object => AssetData.Load<T>(path);
    }
}
