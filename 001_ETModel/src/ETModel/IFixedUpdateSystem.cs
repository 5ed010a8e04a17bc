using System;

namespace ETModel
{
    /// <summary>
    /// A fixed update system; Type is the exact object type it serves.
    /// </summary>
    public interface IFixedUpdateSystem
    {
        Type Type();

        void Run(object o);
    }
}
