using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// A component with an Id that holds child components, at most one of each exact type.
    /// </summary>
    public class Entity : Component
    {
        private readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new unique Id; ComponentFactory.CreateWithId replaces it with the given one.
        /// </summary>
        public Entity()
        {
            this.Id = IdGenerater.GenerateId();
        }

        public long Id { get; internal set; }

        /// <summary>
        /// Parent is set and the component registered before its awake system runs, so Awake can
        /// use GetParent and the component gets updates from the next pass. Throws if a K is
        /// already there.
        /// </summary>
        public K AddComponent<K>() where K : Component, new()
        {
            if (this.GetComponent<K>() != null)
            {
                throw new Exception($"AddComponent: {typeof(K).Name} already exists on {this.GetType().Name} {this.Id}");
            }

            K component = new K();
            component.Parent = this;
            this.components.Add(component);
            Game.EventSystem.Register(component);
            Game.EventSystem.Awake(component);
            return component;
        }

        /// <summary>
        /// Matches the exact type; null if absent.
        /// </summary>
        public K GetComponent<K>() where K : Component
        {
            foreach (Component component in this.components)
            {
                if (component.GetType() == typeof(K))
                {
                    return (K)component;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the K out and disposes it; nothing happens if there is none.
        /// </summary>
        public void RemoveComponent<K>() where K : Component
        {
            K component = this.GetComponent<K>();
            if (component == null)
            {
                return;
            }
            this.components.Remove(component);
            component.Dispose();
        }

        /// <summary>
        /// Disposes the components in the order they were added, then forgets them, so the same
        /// object can add them again. A component whose Dispose throws is logged and the rest
        /// are still disposed.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();

            Component[] children = this.components.ToArray();
            foreach (Component component in children)
            {
                try
                {
                    component.Dispose();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
            this.components.Clear();
        }
    }
}
