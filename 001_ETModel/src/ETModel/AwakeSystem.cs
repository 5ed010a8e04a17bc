using System;

namespace ETModel
{
    /// <summary>
    /// Runs once when an object of exactly type T is created without arguments.
    /// </summary>
    public abstract class AwakeSystem<T> : IAwakeSystem, IAwake
    {
        public Type Type()
        {
            return typeof(T);
        }

        public void Run(object o)
        {
            this.Awake((T)o);
        }

        public abstract void Awake(T self);
    }

    /// <summary>
    /// Runs once when an object of exactly type T is created with an argument of type A.
    /// </summary>
    public abstract class AwakeSystem<T, A> : IAwakeSystem, IAwake<A>
    {
        public Type Type()
        {
            return typeof(T);
        }

        public void Run(object o, A a)
        {
            this.Awake((T)o, a);
        }

        public abstract void Awake(T self, A a);
    }

    /// <summary>
    /// Runs once when an object of exactly type T is created with arguments of types A and B.
    /// </summary>
    public abstract class AwakeSystem<T, A, B> : IAwakeSystem, IAwake<A, B>
    {
        public Type Type()
        {
            return typeof(T);
        }

        public void Run(object o, A a, B b)
        {
            this.Awake((T)o, a, b);
        }

        public abstract void Awake(T self, A a, B b);
    }

    /// <summary>
    /// Runs once when an object of exactly type T is created with arguments of types A, B and C.
    /// </summary>
    public abstract class AwakeSystem<T, A, B, C> : IAwakeSystem, IAwake<A, B, C>
    {
        public Type Type()
        {
            return typeof(T);
        }

        public void Run(object o, A a, B b, C c)
        {
            this.Awake((T)o, a, b, c);
        }

        public abstract void Awake(T self, A a, B b, C c);
    }
}
