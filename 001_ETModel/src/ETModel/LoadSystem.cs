using System;

namespace ETModel
{
    /// <summary>
    /// Runs from EventSystem.Load (and after every EventSystem.Add), for every live object of
    /// exactly type T.
    /// </summary>
    public abstract class LoadSystem<T> : ILoadSystem
    {
        public Type Type()
        {
            return typeof(T);
        }

        public void Run(object o)
        {
            this.Load((T)o);
        }

        public abstract void Load(T self);
    }
}
