using System;

namespace ETModel
{
    /// <summary>
    /// Marks an AEvent handler of the named event (EventSystem.Run); a handler may take several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EventAttribute : BaseAttribute
    {
        public string Type { get; }

        public EventAttribute(string type)
        {
            this.Type = type;
        }
    }
}
