using UnityEngine;

namespace ETModel
{
    public static class GameObjectHelper
    {
        /// <summary>
        /// The object stored under key in the ReferenceCollector of gameObject.
        /// </summary>
        public static T Get<T>(this GameObject gameObject, string key) where T : class
        {
            return gameObject.GetComponent<ReferenceCollector>().Get<T>(key);
        }
    }
}
