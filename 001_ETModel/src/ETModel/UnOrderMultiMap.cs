using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Several values per key, kept in the order added.
    /// </summary>
    public class UnOrderMultiMap<T, K>
    {
        private readonly Dictionary<T, List<K>> dictionary = new Dictionary<T, List<K>>();

        public void Add(T t, K k)
        {
            List<K> list;
            if (!this.dictionary.TryGetValue(t, out list))
            {
                list = new List<K>();
                this.dictionary.Add(t, list);
            }
            list.Add(k);
        }

        public bool ContainsKey(T t)
        {
            return this.dictionary.ContainsKey(t);
        }

        /// <summary>
        /// The values of t (the map's own list); null if it has none.
        /// </summary>
        public List<K> this[T t]
        {
            get
            {
                List<K> list;
                this.dictionary.TryGetValue(t, out list);
                return list;
            }
        }
    }
}
