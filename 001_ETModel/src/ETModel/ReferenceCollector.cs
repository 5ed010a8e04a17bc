using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    [Serializable]
    public class ReferenceCollectorData
    {
        public string key;
        public UnityEngine.Object gameObject;
    }

    /// <summary>
    /// A key to object table authored on a prefab. It also works on a prefab asset that is not in
    /// the scene, so the lookup is built on first use.
    /// </summary>
    public class ReferenceCollector : MonoBehaviour
    {
        public List<ReferenceCollectorData> data = new List<ReferenceCollectorData>();

        private Dictionary<string, UnityEngine.Object> dict;

        /// <summary>
        /// Null for a missing key or an object of another type.
        /// </summary>
        public T Get<T>(string key) where T : class
        {
            if (this.dict == null)
            {
                this.dict = new Dictionary<string, UnityEngine.Object>();
                foreach (ReferenceCollectorData item in this.data)
                {
                    this.dict[item.key] = item.gameObject;
                }
            }
            UnityEngine.Object obj;
            if (!this.dict.TryGetValue(key, out obj))
            {
                return null;
            }
            return obj as T;
        }
    }
}
