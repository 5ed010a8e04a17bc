// Stand-in for the Unity engine (see README.md): ContextMenu, the attribute naming an Inspector menu item for a method (no editor here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }
}
