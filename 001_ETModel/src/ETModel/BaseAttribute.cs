using System;

namespace ETModel
{
    /// <summary>
    /// Base of the framework's class attributes. EventSystem.Add lists every class that carries
    /// one, by attribute type (EventSystem.GetTypes).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class BaseAttribute : Attribute
    {
    }
}
