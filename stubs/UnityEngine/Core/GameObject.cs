// Stand-in for the Unity engine (see README.md): GameObject (active state, layer, tag, components, Find by path).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A GameObject made with new or Instantiate is in the scene and its behaviours get messages; a
    /// prefab asset loaded by Resources or an AssetBundle is not.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components__ = new List<Component>();
        internal Transform transform__;
        internal bool activeSelf__ = true;
        internal bool inScene__;
        internal bool activating__;
        internal bool dontDestroyOnLoad__;
        private int layer__;
        private string tag__ = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>
        /// Used by the prefab reader (inScene false) and by Instantiate.
        /// </summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            inScene__ = inScene;
            transform__ = new Transform();
            Runtime.Attach(transform__, this);
            if (inScene)
            {
                Runtime.AddSceneObject(this);
            }
        }

        public Transform transform
        {
            get { return transform__; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return layer__; }
            // Any int is stored here, unlike Unity, which logs an error for a layer outside 0 to
            // 31.
            set { layer__ = value; }
        }

        public string tag
        {
            get { return tag__; }
            // This stub takes any string as a tag and turns null or empty into "Untagged". Unity
            // instead gives an error for a tag that is not defined in the project's tag list.
            set { tag__ = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so a tag that is not defined just gives false.
            // Unity instead logs an error for a tag that is not defined.
            return tag__ == tag;
        }

        public bool activeSelf
        {
            get { return activeSelf__; }
        }

        /// <summary>
        /// Active itself and every parent active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform__; (object)t != null; t = t.parent__)
                {
                    if (!t.gameObject__.activeSelf__)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Activation runs Awake (first time) and OnEnable on the newly active objects; deactivation
        /// runs OnDisable and stops their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf__ == value)
            {
                return;
            }
            Runtime.ChangeHierarchy(this, () => activeSelf__ = value);
        }

        /// <summary>
        /// Sets this object and every descendant active or inactive.
        /// </summary>
        [Obsolete("gameObject.SetActiveRecursively() is obsolete. Use GameObject.SetActive(), which is now inherited by children.")]
        public void SetActiveRecursively(bool state)
        {
            Runtime.ChangeHierarchy(this, () =>
            {
                foreach (GameObject node in Runtime.Subtree(this))
                {
                    node.activeSelf__ = state;
                }
            });
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// RequireComponent types are added first; a RectTransform replaces the Transform. When the
        /// object is in the scene and active, Awake and OnEnable run before this returns.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            return Runtime.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components__)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components__)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components__)
            {
                if (c.GetType().Name == type || c.GetType().FullName == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in components__)
            {
                if (c is T)
                {
                    results.Add((T)(object)c);
                }
            }
        }

        /// <summary>
        /// This object first, then the children depth first; inactive objects only when asked.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject node in Runtime.Subtree(this))
            {
                if (!includeInactive && !node.activeInHierarchy)
                {
                    continue;
                }
                T found = node.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject node in Runtime.Subtree(this))
            {
                if (!includeInactive && !node.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in node.components__)
                {
                    if (c is T)
                    {
                        result.Add((T)(object)c);
                    }
                }
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform__; (object)t != null; t = t.parent__)
            {
                GameObject node = t.gameObject__;
                if (!includeInactive && !node.activeInHierarchy)
                {
                    continue;
                }
                T found = node.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            for (Transform t = transform__; (object)t != null; t = t.parent__)
            {
                GameObject node = t.gameObject__;
                if (!includeInactive && !node.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in node.components__)
                {
                    if (c is T)
                    {
                        result.Add((T)(object)c);
                    }
                }
            }
            return result.ToArray();
        }

        // ---- find ----

        /// <summary>
        /// An active scene object by name, or by path "root/child/grandchild" (the first segment is a
        /// root object, the rest is Transform.Find below it). Null when not found or not active.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            string path = name.StartsWith("/") ? name.Substring(1) : name;
            bool rootOnly = name.StartsWith("/");
            int slash = path.IndexOf('/');
            if (slash >= 0 || rootOnly)
            {
                string rootName = slash >= 0 ? path.Substring(0, slash) : path;
                string rest = slash >= 0 ? path.Substring(slash + 1) : string.Empty;
                foreach (GameObject root in Runtime.SceneRoots())
                {
                    if (root.name != rootName)
                    {
                        continue;
                    }
                    Transform found = rest.Length == 0 ? root.transform : root.transform.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject root in Runtime.SceneRoots())
            {
                foreach (GameObject node in Runtime.Subtree(root))
                {
                    if (node.name == name && node.activeInHierarchy)
                    {
                        return node;
                    }
                }
            }
            return null;
        }
    }
}
