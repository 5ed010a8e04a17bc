using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETModel
{
    /// <summary>
    /// Finds the systems, event handlers and attribute-marked classes of the added assemblies, and
    /// drives the registered objects: awake at creation, then the update, fixed update and load
    /// passes. A system serves the exact runtime type of an object.
    /// </summary>
    public sealed class EventSystem
    {
        private readonly Dictionary<DLLType, Assembly> assemblies = new Dictionary<DLLType, Assembly>();

        private Dictionary<Type, List<Type>> types = new Dictionary<Type, List<Type>>();
        private Dictionary<Type, List<IAwakeSystem>> awakeSystems = new Dictionary<Type, List<IAwakeSystem>>();
        private Dictionary<Type, List<IUpdateSystem>> updateSystems = new Dictionary<Type, List<IUpdateSystem>>();
        private Dictionary<Type, List<IFixedUpdateSystem>> fixedUpdateSystems = new Dictionary<Type, List<IFixedUpdateSystem>>();
        private Dictionary<Type, List<ILoadSystem>> loadSystems = new Dictionary<Type, List<ILoadSystem>>();
        private Dictionary<string, List<AEvent>> events = new Dictionary<string, List<AEvent>>();

        // Live registered objects by InstanceId, and every registered id in registration order.
        // Ids of disposed objects are dropped from the order after the outermost pass.
        private readonly Dictionary<long, Component> live = new Dictionary<long, Component>();
        private readonly List<long> order = new List<long>();
        private int runningPasses;

        /// <summary>
        /// Adding a DLLType again replaces its assembly. The registrations are rebuilt from all
        /// current assemblies (new tables, so a dispatch in progress is not disturbed), then Load
        /// runs for the live objects.
        /// </summary>
        public void Add(DLLType dllType, Assembly assembly)
        {
            this.assemblies[dllType] = assembly;

            Dictionary<Type, List<Type>> newTypes = new Dictionary<Type, List<Type>>();
            foreach (Assembly a in this.assemblies.Values)
            {
                foreach (Type type in a.GetTypes())
                {
                    foreach (object attribute in type.GetCustomAttributes(typeof(BaseAttribute), false))
                    {
                        List<Type> list = GetOrAdd(newTypes, attribute.GetType());
                        // Several attributes of one kind on a class list it once.
                        if (list.Count == 0 || list[list.Count - 1] != type)
                        {
                            list.Add(type);
                        }
                    }
                }
            }

            Dictionary<Type, List<IAwakeSystem>> newAwakeSystems = new Dictionary<Type, List<IAwakeSystem>>();
            Dictionary<Type, List<IUpdateSystem>> newUpdateSystems = new Dictionary<Type, List<IUpdateSystem>>();
            Dictionary<Type, List<IFixedUpdateSystem>> newFixedUpdateSystems = new Dictionary<Type, List<IFixedUpdateSystem>>();
            Dictionary<Type, List<ILoadSystem>> newLoadSystems = new Dictionary<Type, List<ILoadSystem>>();
            List<Type> systemTypes;
            if (newTypes.TryGetValue(typeof(ObjectSystemAttribute), out systemTypes))
            {
                foreach (Type type in systemTypes)
                {
                    if (type.IsAbstract || type.ContainsGenericParameters)
                    {
                        continue;
                    }
                    object system = Activator.CreateInstance(type);

                    IAwakeSystem awakeSystem = system as IAwakeSystem;
                    if (awakeSystem != null)
                    {
                        GetOrAdd(newAwakeSystems, awakeSystem.Type()).Add(awakeSystem);
                    }
                    IUpdateSystem updateSystem = system as IUpdateSystem;
                    if (updateSystem != null)
                    {
                        GetOrAdd(newUpdateSystems, updateSystem.Type()).Add(updateSystem);
                    }
                    IFixedUpdateSystem fixedUpdateSystem = system as IFixedUpdateSystem;
                    if (fixedUpdateSystem != null)
                    {
                        GetOrAdd(newFixedUpdateSystems, fixedUpdateSystem.Type()).Add(fixedUpdateSystem);
                    }
                    ILoadSystem loadSystem = system as ILoadSystem;
                    if (loadSystem != null)
                    {
                        GetOrAdd(newLoadSystems, loadSystem.Type()).Add(loadSystem);
                    }
                }
            }

            Dictionary<string, List<AEvent>> newEvents = new Dictionary<string, List<AEvent>>();
            List<Type> eventTypes;
            if (newTypes.TryGetValue(typeof(EventAttribute), out eventTypes))
            {
                foreach (Type type in eventTypes)
                {
                    if (type.IsAbstract || type.ContainsGenericParameters)
                    {
                        continue;
                    }
                    AEvent handler = Activator.CreateInstance(type) as AEvent;
                    if (handler == null)
                    {
                        Log.Error($"{type.FullName} has an Event attribute but is not an AEvent");
                        continue;
                    }
                    foreach (EventAttribute attribute in type.GetCustomAttributes(typeof(EventAttribute), false))
                    {
                        GetOrAdd(newEvents, attribute.Type).Add(handler);
                    }
                }
            }

            this.types = newTypes;
            this.awakeSystems = newAwakeSystems;
            this.updateSystems = newUpdateSystems;
            this.fixedUpdateSystems = newFixedUpdateSystems;
            this.loadSystems = newLoadSystems;
            this.events = newEvents;

            this.Load();
        }

        /// <summary>
        /// A copy of the list of classes that carry the given attribute type (exact type); empty
        /// if none.
        /// </summary>
        public List<Type> GetTypes(Type attributeType)
        {
            List<Type> list;
            if (!this.types.TryGetValue(attributeType, out list))
            {
                return new List<Type>();
            }
            return new List<Type>(list);
        }

        /// <summary>
        /// Takes the object into the passes, from the next one that starts.
        /// </summary>
        internal void Register(Component component)
        {
            component.InstanceId = IdGenerater.GenerateId();
            component.Registry = this;
            this.live.Add(component.InstanceId, component);
            this.order.Add(component.InstanceId);
        }

        /// <summary>
        /// Called by Component.Dispose; the object gets no further system calls.
        /// </summary>
        internal void Remove(Component component)
        {
            this.live.Remove(component.InstanceId);
        }

        /// <summary>
        /// Runs the awake systems without arguments of the object's type; none is fine. An
        /// exception reaches the caller.
        /// </summary>
        public void Awake(Component component)
        {
            List<IAwakeSystem> systems;
            if (!this.awakeSystems.TryGetValue(component.GetType(), out systems))
            {
                return;
            }
            foreach (IAwakeSystem system in systems)
            {
                IAwake awake = system as IAwake;
                if (awake != null)
                {
                    awake.Run(component);
                }
            }
        }

        /// <summary>
        /// Runs the awake systems of the object's type whose argument type is A.
        /// </summary>
        public void Awake<A>(Component component, A a)
        {
            List<IAwakeSystem> systems;
            if (!this.awakeSystems.TryGetValue(component.GetType(), out systems))
            {
                return;
            }
            foreach (IAwakeSystem system in systems)
            {
                IAwake<A> awake = system as IAwake<A>;
                if (awake != null)
                {
                    awake.Run(component, a);
                }
            }
        }

        /// <summary>
        /// Runs the awake systems of the object's type whose argument types are A and B.
        /// </summary>
        public void Awake<A, B>(Component component, A a, B b)
        {
            List<IAwakeSystem> systems;
            if (!this.awakeSystems.TryGetValue(component.GetType(), out systems))
            {
                return;
            }
            foreach (IAwakeSystem system in systems)
            {
                IAwake<A, B> awake = system as IAwake<A, B>;
                if (awake != null)
                {
                    awake.Run(component, a, b);
                }
            }
        }

        /// <summary>
        /// Runs the awake systems of the object's type whose argument types are A, B and C.
        /// </summary>
        public void Awake<A, B, C>(Component component, A a, B b, C c)
        {
            List<IAwakeSystem> systems;
            if (!this.awakeSystems.TryGetValue(component.GetType(), out systems))
            {
                return;
            }
            foreach (IAwakeSystem system in systems)
            {
                IAwake<A, B, C> awake = system as IAwake<A, B, C>;
                if (awake != null)
                {
                    awake.Run(component, a, b, c);
                }
            }
        }

        public void Update()
        {
            this.RunPass(this.updateSystems, (system, component) => system.Run(component));
        }

        /// <summary>
        /// No late update systems exist in the project, so there is nothing to run.
        /// </summary>
        public void LateUpdate()
        {
        }

        public void FixedUpdate()
        {
            this.RunPass(this.fixedUpdateSystems, (system, component) => system.Run(component));
        }

        public void Load()
        {
            this.RunPass(this.loadSystems, (system, component) => system.Run(component));
        }

        /// <summary>
        /// Runs every handler of the event; an exception in one is logged and the others still
        /// run. An unknown name does nothing.
        /// </summary>
        public void Run(string type)
        {
            List<AEvent> handlers;
            if (!this.events.TryGetValue(type, out handlers))
            {
                return;
            }
            foreach (AEvent handler in handlers)
            {
                try
                {
                    handler.Run();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// One pass over the objects registered before it began, in registration order. Objects
        /// disposed before their turn are skipped; an exception is logged and the pass goes on.
        /// </summary>
        private void RunPass<TSystem>(Dictionary<Type, List<TSystem>> systemsByType, Action<TSystem, Component> run)
        {
            this.runningPasses++;
            try
            {
                int count = this.order.Count;
                for (int i = 0; i < count; i++)
                {
                    Component component;
                    if (!this.live.TryGetValue(this.order[i], out component))
                    {
                        continue;
                    }
                    List<TSystem> systems;
                    if (!systemsByType.TryGetValue(component.GetType(), out systems))
                    {
                        continue;
                    }
                    foreach (TSystem system in systems)
                    {
                        if (component.IsDisposed)
                        {
                            break;
                        }
                        try
                        {
                            run(system, component);
                        }
                        catch (Exception e)
                        {
                            Log.Error(e);
                        }
                    }
                }
            }
            finally
            {
                this.runningPasses--;
            }

            if (this.runningPasses == 0)
            {
                this.order.RemoveAll(id => !this.live.ContainsKey(id));
            }
        }

        private static List<V> GetOrAdd<K, V>(Dictionary<K, List<V>> dictionary, K key)
        {
            List<V> list;
            if (!dictionary.TryGetValue(key, out list))
            {
                list = new List<V>();
                dictionary.Add(key, list);
            }
            return list;
        }
    }
}
