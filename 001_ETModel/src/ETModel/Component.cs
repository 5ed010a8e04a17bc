using System;

namespace ETModel
{
    /// <summary>
    /// Base of the framework's objects. IsDisposed stays true after Dispose, and a second Dispose
    /// does nothing. Overrides call base.Dispose first and may still use their fields after it.
    /// </summary>
    public class Component : IDisposable
    {
        /// <summary>
        /// Key in the event system that drives this object; 0 while not registered.
        /// </summary>
        internal long InstanceId;

        internal EventSystem Registry;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The entity this component was added to; null for objects made by ComponentFactory.
        /// </summary>
        public Component Parent { get; set; }

        public T GetParent<T>() where T : Component
        {
            return this.Parent as T;
        }

        /// <summary>
        /// Marks the object disposed and takes it out of the event system, so its systems stop.
        /// Parent is kept.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            this.IsDisposed = true;

            if (this.Registry != null)
            {
                this.Registry.Remove(this);
                this.Registry = null;
            }
        }
    }
}
