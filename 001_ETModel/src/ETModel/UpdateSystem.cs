using System;

namespace ETModel
{
    /// <summary>
    /// Runs once per frame, from EventSystem.Update, for every live object of exactly type T.
    /// </summary>
    public abstract class UpdateSystem<T> : IUpdateSystem
    {
        public Type Type()
        {
            return typeof(T);
        }

        public void Run(object o)
        {
            this.Update((T)o);
        }

        public abstract void Update(T self);
    }
}
