// Stand-in for the Unity engine (see README.md): GL. Plugin events are recorded (Host.PluginEvents).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GL
    {
        internal static readonly List<int> pluginEvents__ = new List<int>();

        public static void IssuePluginEvent(int eventID)
        {
            pluginEvents__.Add(eventID);
        }
    }
}
