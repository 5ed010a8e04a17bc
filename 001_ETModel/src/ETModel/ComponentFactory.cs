namespace ETModel
{
    /// <summary>
    /// Makes a new object (never pooled), registers it with Game.EventSystem so its update, fixed
    /// update and load systems run, then runs the awake system that takes the same argument
    /// types. A missing awake system is skipped.
    /// </summary>
    public static class ComponentFactory
    {
        public static T Create<T>() where T : Component, new()
        {
            T component = New<T>();
            Game.EventSystem.Awake(component);
            return component;
        }

        public static T Create<T, A>(A a) where T : Component, new()
        {
            T component = New<T>();
            Game.EventSystem.Awake(component, a);
            return component;
        }

        public static T Create<T, A, B>(A a, B b) where T : Component, new()
        {
            T component = New<T>();
            Game.EventSystem.Awake(component, a, b);
            return component;
        }

        public static T Create<T, A, B, C>(A a, B b, C c) where T : Component, new()
        {
            T component = New<T>();
            Game.EventSystem.Awake(component, a, b, c);
            return component;
        }

        /// <summary>
        /// The entity keeps the given Id (a server id, for instance); it is not checked for
        /// uniqueness.
        /// </summary>
        public static T CreateWithId<T>(long id) where T : Entity, new()
        {
            T entity = NewWithId<T>(id);
            Game.EventSystem.Awake(entity);
            return entity;
        }

        public static T CreateWithId<T, A>(long id, A a) where T : Entity, new()
        {
            T entity = NewWithId<T>(id);
            Game.EventSystem.Awake(entity, a);
            return entity;
        }

        public static T CreateWithId<T, A, B>(long id, A a, B b) where T : Entity, new()
        {
            T entity = NewWithId<T>(id);
            Game.EventSystem.Awake(entity, a, b);
            return entity;
        }

        public static T CreateWithId<T, A, B, C>(long id, A a, B b, C c) where T : Entity, new()
        {
            T entity = NewWithId<T>(id);
            Game.EventSystem.Awake(entity, a, b, c);
            return entity;
        }

        private static T New<T>() where T : Component, new()
        {
            T component = new T();
            Game.EventSystem.Register(component);
            return component;
        }

        private static T NewWithId<T>(long id) where T : Entity, new()
        {
            T entity = new T();
            entity.Id = id;
            Game.EventSystem.Register(entity);
            return entity;
        }
    }
}
