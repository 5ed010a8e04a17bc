// Stand-in for the Unity engine (see README.md): Component (a part of a GameObject) and Behaviour (a component that can be enabled).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObject__;

        public GameObject gameObject
        {
            get { return gameObject__; }
        }

        public Transform transform
        {
            get { return (object)gameObject__ == null ? null : gameObject__.transform__; }
        }

        internal override string GetName()
        {
            return (object)gameObject__ == null ? base.GetName() : gameObject__.name;
        }

        internal override void SetName(string value)
        {
            if ((object)gameObject__ == null)
            {
                base.SetName(value);
            }
            else
            {
                gameObject__.name = value;
            }
        }

        /// <summary>
        /// Called once the component is on its GameObject (engine components register here).
        /// </summary>
        internal virtual void OnAttached()
        {
        }

        public T GetComponent<T>()
        {
            return gameObject__.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject__.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return gameObject__.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject__.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject__.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject__.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject__.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject__.GetComponentInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>()
        {
            return gameObject__.GetComponentsInParent<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabled__ = true;

        /// <summary>
        /// On an active scene object a change sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return enabled__; }
            set
            {
                if (enabled__ == value)
                {
                    return;
                }
                enabled__ = value;
                Runtime.OnEnabledChanged(this);
            }
        }

        /// <summary>
        /// For a MonoBehaviour: OnEnable has run and OnDisable has not run since (as in Unity, false
        /// during Awake). For an engine behaviour: enabled on an active scene object.
        /// </summary>
        public bool isActiveAndEnabled
        {
            get
            {
                MonoBehaviour mono = this as MonoBehaviour;
                if ((object)mono != null)
                {
                    return mono.enableCalled__ && !destroyed__;
                }
                return enabled__ && !destroyed__ && (object)gameObject__ != null && gameObject__.inScene__ && gameObject__.activeInHierarchy;
            }
        }
    }
}
