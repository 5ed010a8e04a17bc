using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Reusable message objects by type. A fetched object may still hold the values of its last
    /// use; the messages reset themselves in MergeFrom. Thread-safe.
    /// </summary>
    public class MessagePool
    {
        public static MessagePool Instance { get; } = new MessagePool();

        private readonly Dictionary<Type, Queue<object>> pools = new Dictionary<Type, Queue<object>>();

        /// <summary>
        /// A recycled object of exactly this type, or a new one from its parameterless
        /// constructor.
        /// </summary>
        public object Fetch(Type type)
        {
            lock (this.pools)
            {
                Queue<object> pool;
                if (this.pools.TryGetValue(type, out pool) && pool.Count > 0)
                {
                    return pool.Dequeue();
                }
            }
            return Activator.CreateInstance(type);
        }

        public T Fetch<T>() where T : class
        {
            return (T)this.Fetch(typeof(T));
        }

        /// <summary>
        /// Keeps the object for a later Fetch of its type; null is ignored. The caller must not
        /// use it afterwards.
        /// </summary>
        public void Recycle(object obj)
        {
            if (obj == null)
            {
                return;
            }
            lock (this.pools)
            {
                Queue<object> pool;
                if (!this.pools.TryGetValue(obj.GetType(), out pool))
                {
                    pool = new Queue<object>();
                    this.pools.Add(obj.GetType(), pool);
                }
                pool.Enqueue(obj);
            }
        }
    }
}
