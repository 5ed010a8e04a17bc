/*
 * Keeps one factory per UI type name and one live UI per name, all placed under the scene object
 * at Global/UI. Awake must run before anything else: it finds that root and scans every type
 * marked with UIFactoryAttribute, creating one factory instance for each attribute. Create, Get
 * and Remove then work by the same name string. Disposing the component disposes each UI it still
 * holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    [ObjectSystem]
    public class UIComponentAwakeSystem : AwakeSystem<UIComponent>
    {
        public override void Awake(UIComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Creates and removes UIs by type name through the factories marked with UIFactory, and
    /// puts them under Global/UI.
    /// </summary>
    public class UIComponent : Component
    {
        private GameObject root;
        private readonly Dictionary<string, IUIFactory> factories = new Dictionary<string, IUIFactory>();
        private readonly Dictionary<string, UI> uis = new Dictionary<string, UI>();

        public void Awake()
        {
            this.root = GameObject.Find("Global/UI");
            foreach (Type type in Game.EventSystem.GetTypes(typeof(UIFactoryAttribute)))
            {
                foreach (UIFactoryAttribute attribute in type.GetCustomAttributes(typeof(UIFactoryAttribute), false))
                {
                    // A later factory with the same type name overwrites the earlier one.
                    this.factories[attribute.Type] = (IUIFactory)Activator.CreateInstance(type);
                }
            }
        }

        public UI Create(string type)
        {
            // Throws KeyNotFoundException when no factory is registered for the name.
            UI ui = this.factories[type].Create(this.GetParent<Scene>(), type, this.root);
            this.uis[type] = ui;
            // Passing false keeps the UI's local position, rotation and scale rather than its
            // world placement.
            ui.GameObject.transform.SetParent(this.root.transform, false);
            return ui;
        }

        public UI Get(string type)
        {
            UI ui;
            this.uis.TryGetValue(type, out ui);
            return ui;
        }

        public void Remove(string type)
        {
            UI ui;
            if (!this.uis.TryGetValue(type, out ui))
            {
                return;
            }
            this.uis.Remove(type);
            this.factories[type].Remove(type);
            ui.Dispose();
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (UI ui in this.uis.Values)
            {
                ui.Dispose();
            }
            this.uis.Clear();
        }
    }
}
