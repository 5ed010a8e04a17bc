using System;

namespace ETModel
{
    /// <summary>
    /// A update system; Type is the exact object type it serves.
    /// </summary>
    public interface IUpdateSystem
    {
        Type Type();

        void Run(object o);
    }
}
