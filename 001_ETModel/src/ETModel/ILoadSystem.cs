using System;

namespace ETModel
{
    /// <summary>
    /// A load system; Type is the exact object type it serves.
    /// </summary>
    public interface ILoadSystem
    {
        Type Type();

        void Run(object o);
    }
}
