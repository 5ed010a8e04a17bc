using System;

namespace ETModel
{
    /// <summary>
    /// Runs once per fixed step, from EventSystem.FixedUpdate, for every live object of exactly
    /// type T.
    /// </summary>
    public abstract class FixedUpdateSystem<T> : IFixedUpdateSystem
    {
        public Type Type()
        {
            return typeof(T);
        }

        public void Run(object o)
        {
            this.FixedUpdate((T)o);
        }

        public abstract void FixedUpdate(T self);
    }
}
