namespace ETModel
{
    /// <summary>
    /// Awake without arguments, as EventSystem.Awake calls it.
    /// </summary>
    public interface IAwake
    {
        void Run(object o);
    }

    /// <summary>
    /// Awake with one argument.
    /// </summary>
    public interface IAwake<A>
    {
        void Run(object o, A a);
    }

    /// <summary>
    /// Awake with two arguments.
    /// </summary>
    public interface IAwake<A, B>
    {
        void Run(object o, A a, B b);
    }

    /// <summary>
    /// Awake with three arguments.
    /// </summary>
    public interface IAwake<A, B, C>
    {
        void Run(object o, A a, B b, C c);
    }
}
