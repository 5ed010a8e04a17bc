using System;

namespace ETModel
{
    /// <summary>
    /// An awake system; Type is the exact object type it serves. It also implements the IAwake
    /// form that matches its argument types.
    /// </summary>
    public interface IAwakeSystem
    {
        Type Type();
    }
}
