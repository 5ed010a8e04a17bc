// Stand-in for the Unity engine (see README.md): ContextMenu, an editor menu entry (no effect at run time).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
