using System;

namespace ETModel
{
    /// <summary>
    /// Marks a system class (AwakeSystem, UpdateSystem, ...) for EventSystem.Add to create and
    /// register.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ObjectSystemAttribute : BaseAttribute
    {
    }
}
