namespace ETModel
{
    public static class ResourcesHelper
    {
        /// <summary>
        /// An asset from the client's Resources folder.
        /// </summary>
        public static UnityEngine.Object Load(string path)
        {
            return UnityEngine.Resources.Load(path);
        }
    }
}
