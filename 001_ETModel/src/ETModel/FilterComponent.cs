/*
 * Builds the table by asking the event system for every type that carries FilterAttribute, then
 * filing each type under the ManagerTypeName of each such attribute it has, making a list the
 * first time a name appears.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// The types marked with Filter, grouped by manager type name. Load rebuilds them.
    /// </summary>
    public class FilterComponent : Component
    {
        public readonly Dictionary<string, List<Type>> Filters = new Dictionary<string, List<Type>>();

        public void Load()
        {
            // Without this clear, a second Load would add every type again.
            this.Filters.Clear();
            foreach (Type type in Game.EventSystem.GetTypes(typeof(FilterAttribute)))
            {
                foreach (FilterAttribute attribute in type.GetCustomAttributes(typeof(FilterAttribute), false))
                {
                    List<Type> list;
                    if (!this.Filters.TryGetValue(attribute.ManagerTypeName, out list))
                    {
                        list = new List<Type>();
                        this.Filters.Add(attribute.ManagerTypeName, list);
                    }
                    list.Add(type);
                }
            }
        }
    }
}
