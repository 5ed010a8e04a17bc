// Stand-in for the Unity engine (see README.md): the scene and its life cycle (activation, messages by name, destroy at the end of the frame, the frame phases).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// One frame (Host.Frame): time advances; pending asynchronous operations complete; Start for
    /// behaviours that have not started; FixedUpdate and the physics step once per fixedDeltaTime of
    /// frame time (what is left waits for the next frame); Update; Invoke
    /// calls that are due; coroutines (null, WaitForSeconds, ...); LateUpdate; OnRenderImage; OnGUI;
    /// Host.EndOfFrameHooks; WaitForEndOfFrame coroutines; pending Destroy calls.
    /// Only awake, enabled behaviours on active scene objects get the per-frame messages, in the
    /// order they woke up. An exception in a message is logged and the frame goes on.
    /// </summary>
    internal static class Runtime
    {
        private static readonly List<Transform> roots__ = new List<Transform>();
        private static readonly List<MonoBehaviour> behaviours__ = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys__ = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages__ = new Dictionary<(Type, string, int), MethodInfo>();

        internal static bool InFrame;

        /// <summary>
        /// True once the frame has reached the WaitForEndOfFrame phase.
        /// </summary>
        internal static bool PastEndOfFrame;

        // ---- scene roots ----

        internal static void AddSceneObject(GameObject go)
        {
            AddSceneRoot(go.transform__);
        }

        internal static void AddSceneRoot(Transform t)
        {
            if (t.gameObject__.inScene__ && !roots__.Contains(t))
            {
                roots__.Add(t);
            }
        }

        internal static void RemoveSceneRoot(Transform t)
        {
            roots__.Remove(t);
        }

        internal static int RootIndex(Transform t)
        {
            return roots__.IndexOf(t);
        }

        internal static void SetRootIndex(Transform t, int index)
        {
            if (!roots__.Remove(t))
            {
                return;
            }
            index = Math.Max(0, Math.Min(index, roots__.Count));
            roots__.Insert(index, t);
        }

        internal static void ReplaceRoot(Transform old, Transform replacement)
        {
            int i = roots__.IndexOf(old);
            if (i >= 0)
            {
                roots__[i] = replacement;
            }
        }

        internal static List<GameObject> SceneRoots()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (Transform t in roots__)
            {
                if (!t.gameObject__.destroyed__)
                {
                    result.Add(t.gameObject__);
                }
            }
            return result;
        }

        /// <summary>
        /// The object and its descendants, depth first, parents before children.
        /// </summary>
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            CollectSubtree(root.transform__, result);
            return result;
        }

        private static void CollectSubtree(Transform t, List<GameObject> result)
        {
            result.Add(t.gameObject__);
            for (int i = 0; i < t.children__.Count; i++)
            {
                CollectSubtree(t.children__[i], result);
            }
        }

        internal static IEnumerable<Object> FindSceneObjects(Type type)
        {
            foreach (GameObject root in SceneRoots())
            {
                foreach (GameObject node in Subtree(root))
                {
                    if (node.destroyed__ || !node.activeInHierarchy)
                    {
                        continue;
                    }
                    if (type.IsInstanceOfType(node))
                    {
                        yield return node;
                        continue;
                    }
                    foreach (Component c in node.components__.ToArray())
                    {
                        if (type.IsInstanceOfType(c) && !c.destroyed__)
                        {
                            yield return c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every live component of the type on an active scene object (engine use: cameras,
        /// colliders, rigidbodies, canvases).
        /// </summary>
        internal static List<T> ActiveSceneComponents<T>() where T : Component
        {
            List<T> result = new List<T>();
            foreach (Transform t in roots__.ToArray())
            {
                CollectActive(t, result);
            }
            return result;
        }

        private static void CollectActive<T>(Transform t, List<T> result) where T : Component
        {
            GameObject go = t.gameObject__;
            if (go.destroyed__ || !go.activeSelf__)
            {
                return;
            }
            foreach (Component c in go.components__)
            {
                T typed = c as T;
                if ((object)typed != null && !c.destroyed__)
                {
                    result.Add(typed);
                }
            }
            for (int i = 0; i < t.children__.Count; i++)
            {
                CollectActive(t.children__[i], result);
            }
        }

        // ---- components ----

        internal static void Attach(Component component, GameObject go)
        {
            component.gameObject__ = go;
            go.components__.Add(component);
            component.OnAttached();
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("componentType");
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + type.FullName);
                return null;
            }
            if (go.destroyed__)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (type == typeof(Transform))
            {
                return go.transform__;
            }
            if (type == typeof(RectTransform))
            {
                return UseRectTransform(go);
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && !required.IsAbstract && go.GetComponent(required) == null)
                    {
                        AddComponent(go, required);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component, go);
            MonoBehaviour mono = component as MonoBehaviour;
            if ((object)mono != null && go.inScene__ && go.activeInHierarchy)
            {
                AwakeAndEnable(mono);
            }
            return component;
        }

        /// <summary>
        /// Replaces the GameObject's Transform by a RectTransform (same place in the hierarchy, same
        /// local values); returns the RectTransform it already has.
        /// </summary>
        internal static RectTransform UseRectTransform(GameObject go)
        {
            Transform old = go.transform__;
            RectTransform existing = old as RectTransform;
            if ((object)existing != null)
            {
                return existing;
            }
            RectTransform rt = new RectTransform();
            rt.gameObject__ = go;
            rt.parent__ = old.parent__;
            if ((object)old.parent__ != null)
            {
                List<Transform> siblings = old.parent__.children__;
                siblings[siblings.IndexOf(old)] = rt;
            }
            else
            {
                ReplaceRoot(old, rt);
            }
            foreach (Transform child in old.children__)
            {
                child.parent__ = rt;
                rt.children__.Add(child);
            }
            old.children__.Clear();
            rt.TakeOver(old);
            go.components__[go.components__.IndexOf(old)] = rt;
            go.transform__ = rt;
            old.destroyed__ = true;
            rt.OnAttached();
            return rt;
        }

        // ---- activation ----

        /// <summary>
        /// Runs the change, then Awake/OnEnable or OnDisable on every object of the subtree whose
        /// activeInHierarchy changed. Nothing is sent for objects outside the scene. As in Unity, a
        /// change of an object while its own activation messages run is refused with an error.
        /// </summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            if (!go.inScene__)
            {
                change();
                return;
            }
            if (go.activating__)
            {
                Debug.LogError("GameObject is already being activated or deactivated.");
                return;
            }
            List<GameObject> nodes = Subtree(go);
            bool[] before = new bool[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                before[i] = nodes[i].activeInHierarchy;
                nodes[i].activating__ = true;
            }
            try
            {
                change();
                for (int i = 0; i < nodes.Count; i++)
                {
                    GameObject node = nodes[i];
                    if (node.destroyed__)
                    {
                        continue;
                    }
                    bool now = node.activeInHierarchy;
                    if (now == before[i])
                    {
                        continue;
                    }
                    if (now)
                    {
                        ActivateNode(node);
                    }
                    else
                    {
                        DeactivateNode(node);
                    }
                }
            }
            finally
            {
                foreach (GameObject node in nodes)
                {
                    node.activating__ = false;
                }
            }
        }

        /// <summary>
        /// Awake (once) then OnEnable for each behaviour of an object that is active in the scene.
        /// </summary>
        internal static void ActivateNode(GameObject go)
        {
            if (!go.inScene__)
            {
                return;
            }
            foreach (Component c in go.components__.ToArray())
            {
                if (go.destroyed__ || !go.activeInHierarchy)
                {
                    return;
                }
                MonoBehaviour mono = c as MonoBehaviour;
                if ((object)mono != null && !mono.destroyed__)
                {
                    AwakeAndEnable(mono);
                }
            }
        }

        internal static void AwakeAndEnable(MonoBehaviour mono)
        {
            if (!mono.awoken__)
            {
                mono.awoken__ = true;
                behaviours__.Add(mono);
                Send(mono, "Awake");
            }
            if (mono.destroyed__ || !mono.gameObject__.activeInHierarchy)
            {
                return;
            }
            if (mono.enabled__ && !mono.enableCalled__)
            {
                SendOnEnable(mono);
            }
        }

        /// <summary>
        /// While a behaviour's OnEnable runs, changing its enabled flag sends nothing (no nested
        /// OnEnable/OnDisable); if OnEnable left it disabled, OnDisable follows.
        /// </summary>
        private static void SendOnEnable(MonoBehaviour mono)
        {
            mono.enableCalled__ = true;
            mono.inOnEnable__ = true;
            try
            {
                Send(mono, "OnEnable");
            }
            finally
            {
                mono.inOnEnable__ = false;
            }
            if (!mono.enabled__ && mono.enableCalled__)
            {
                mono.enableCalled__ = false;
                Send(mono, "OnDisable");
            }
        }

        internal static void DeactivateNode(GameObject go)
        {
            foreach (Component c in go.components__.ToArray())
            {
                MonoBehaviour mono = c as MonoBehaviour;
                if ((object)mono == null)
                {
                    continue;
                }
                Coroutines.StopAll(mono);
                if (mono.enableCalled__)
                {
                    mono.enableCalled__ = false;
                    Send(mono, "OnDisable");
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour mono = behaviour as MonoBehaviour;
            if ((object)mono == null || mono.destroyed__ || (object)mono.gameObject__ == null || !mono.gameObject__.inScene__ || mono.inOnEnable__)
            {
                return;
            }
            if (mono.enabled__)
            {
                if (mono.awoken__ && !mono.enableCalled__ && mono.gameObject__.activeInHierarchy)
                {
                    SendOnEnable(mono);
                }
            }
            else if (mono.enableCalled__)
            {
                mono.enableCalled__ = false;
                Send(mono, "OnDisable");
            }
        }

        // ---- messages ----

        /// <summary>
        /// Calls the method of that name declared on the behaviour's class or a base class (the
        /// most derived one, any access). A method declared without parameters is called without
        /// the arguments. A returned IEnumerator is started as a coroutine. Exceptions are logged.
        /// </summary>
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            int argCount = args == null ? 0 : args.Length;
            MethodInfo method = FindMessage(target.GetType(), message, argCount);
            if (method == null)
            {
                return null;
            }
            object[] callArgs = method.GetParameters().Length == 0 ? null : args;
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, callArgs, null);
                IEnumerator routine = result as IEnumerator;
                // Whatever message returns an IEnumerator is started as a coroutine, Update and
                // LateUpdate included. Unity runs Start and some event messages as coroutines, but
                // reports an error for an Update declared as a coroutine rather than running it.
                if (routine != null && !target.destroyed__ && target.gameObject__.activeInHierarchy)
                {
                    Coroutines.Start(target, routine);
                }
                return result;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            (Type, string, int) key = (type, message, argCount);
            MethodInfo found;
            if (messages__.TryGetValue(key, out found))
            {
                return found;
            }
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != message || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == argCount)
                    {
                        best = m;
                        break;
                    }
                    if (count == 0 && best == null)
                    {
                        best = m;
                    }
                }
                if (best != null)
                {
                    found = best;
                    break;
                }
            }
            messages__[key] = found;
            return found;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            float due = t > 0f ? Time.time + t : float.NegativeInfinity;
            pendingDestroys__.Add(new KeyValuePair<Object, float>(obj, due));
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 8 && pendingDestroys__.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = pendingDestroys__.Count - 1; i >= 0; i--)
                {
                    if (pendingDestroys__[i].Value <= Time.time)
                    {
                        due.Insert(0, pendingDestroys__[i].Key);
                        pendingDestroys__.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component component = obj as Component;
            if ((object)component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(component);
                return;
            }
            obj.destroyed__ = true;
            obj.OnDestroyed();
        }

        /// <summary>
        /// OnDisable for every enabled behaviour of the tree, then OnDestroy for every behaviour that
        /// woke up; then the tree leaves its parent and everything in it is destroyed.
        /// </summary>
        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> nodes = Subtree(go);
            if (go.inScene__)
            {
                foreach (GameObject node in nodes)
                {
                    foreach (Component c in node.components__.ToArray())
                    {
                        MonoBehaviour mono = c as MonoBehaviour;
                        if ((object)mono != null && mono.enableCalled__ && !mono.destroyed__)
                        {
                            mono.enableCalled__ = false;
                            Send(mono, "OnDisable");
                        }
                    }
                }
                foreach (GameObject node in nodes)
                {
                    foreach (Component c in node.components__.ToArray())
                    {
                        MonoBehaviour mono = c as MonoBehaviour;
                        if ((object)mono != null && mono.awoken__ && !mono.destroyed__)
                        {
                            Send(mono, "OnDestroy");
                        }
                    }
                }
            }
            if (go.destroyed__)
            {
                return;
            }
            Transform t = go.transform__;
            if ((object)t.parent__ != null)
            {
                t.parent__.children__.Remove(t);
            }
            else
            {
                RemoveSceneRoot(t);
            }
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.components__.ToArray())
                {
                    ForgetComponent(c);
                }
                node.destroyed__ = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            MonoBehaviour mono = component as MonoBehaviour;
            GameObject go = component.gameObject__;
            if ((object)mono != null && go.inScene__)
            {
                if (mono.enableCalled__)
                {
                    mono.enableCalled__ = false;
                    Send(mono, "OnDisable");
                }
                if (mono.awoken__ && !mono.destroyed__)
                {
                    Send(mono, "OnDestroy");
                }
            }
            if (component.destroyed__)
            {
                return;
            }
            go.components__.Remove(component);
            ForgetComponent(component);
        }

        private static void ForgetComponent(Component component)
        {
            component.destroyed__ = true;
            MonoBehaviour mono = component as MonoBehaviour;
            if ((object)mono != null)
            {
                behaviours__.Remove(mono);
                Coroutines.StopAll(mono);
                Invokes.Cancel(mono, null);
                mono.enableCalled__ = false;
            }
            component.OnDestroyed();
        }

        // ---- frame ----

        private static bool Eligible(MonoBehaviour mono)
        {
            return !mono.destroyed__ && mono.enableCalled__;
        }

        private static void RunStart(MonoBehaviour mono)
        {
            mono.started__ = true;
            Send(mono, "Start");
        }

        internal static void Frame(float deltaTime)
        {
            InFrame = true;
            PastEndOfFrame = false;
            try
            {
                Time.BeginFrame(deltaTime);
                Input.BeginFrame();
                AsyncOperation.UpdatePending();
                Canvas.UpdateRootCanvases();

                foreach (MonoBehaviour mono in behaviours__.ToArray())
                {
                    if (Eligible(mono) && !mono.started__)
                    {
                        RunStart(mono);
                    }
                }

                Time.inFixedStep__ = true;
                try
                {
                    while (Time.TakeFixedStep())
                    {
                        foreach (MonoBehaviour mono in behaviours__.ToArray())
                        {
                            if (Eligible(mono) && mono.started__)
                            {
                                Send(mono, "FixedUpdate");
                            }
                        }
                        Physics.Step(Time.fixedDeltaTime);
                    }
                }
                finally
                {
                    Time.inFixedStep__ = false;
                }

                foreach (MonoBehaviour mono in behaviours__.ToArray())
                {
                    if (!Eligible(mono))
                    {
                        continue;
                    }
                    if (!mono.started__)
                    {
                        RunStart(mono);
                        if (!Eligible(mono))
                        {
                            continue;
                        }
                    }
                    Send(mono, "Update");
                }

                Invokes.Run();
                Coroutines.Run(false);

                foreach (MonoBehaviour mono in behaviours__.ToArray())
                {
                    if (Eligible(mono) && mono.started__)
                    {
                        Send(mono, "LateUpdate");
                    }
                }

                // Rendering: OnRenderImage for the scripts on an enabled camera's object.
                Graphics.Blits.Clear();
                foreach (MonoBehaviour mono in behaviours__.ToArray())
                {
                    Camera camera = Eligible(mono) && mono.started__ && FindMessage(mono.GetType(), "OnRenderImage", 2) != null ? mono.GetComponent<Camera>() : null;
                    if (camera != null && camera.enabled)
                    {
                        // The source and destination passed to OnRenderImage are two new, empty
                        // RenderTexture objects made for each call. In Unity, the source is the
                        // image the camera rendered and the destination is the target to write
                        // into.
                        Send(mono, "OnRenderImage", new RenderTexture(), new RenderTexture());
                    }
                }

                Canvas.UpdateRootCanvases();
                // OnGUI is sent exactly once per frame here. Unity may call OnGUI several times
                // per frame: once for each GUI event, such as layout, repaint and input.
                GUILayout.Labels.Clear();
                foreach (MonoBehaviour mono in behaviours__.ToArray())
                {
                    if (Eligible(mono) && mono.started__)
                    {
                        Send(mono, "OnGUI");
                    }
                }

                foreach (Action hook in Host.EndOfFrameHooks.ToArray())
                {
                    try
                    {
                        hook();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }

                PastEndOfFrame = true;
                Coroutines.Run(true);
                // Pending destroys are carried out only here, after OnRenderImage, OnGUI, the
                // end-of-frame hooks and the WaitForEndOfFrame coroutines. Unity destroys objects
                // after the update loop but before rendering. So in this stub, a behaviour
                // destroyed during Update or LateUpdate still gets OnRenderImage and OnGUI in the
                // same frame.
                ProcessDestroys();
                AudioSource.Tick(Time.deltaTime);
            }
            finally
            {
                InFrame = false;
            }
        }

        /// <summary>
        /// Sends a message with arguments to every awake behaviour on an active scene object
        /// (disabled ones too, as Unity does for the application messages).
        /// </summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mono in behaviours__.ToArray())
            {
                if (!mono.destroyed__ && mono.gameObject__.activeInHierarchy)
                {
                    Send(mono, message, args);
                }
            }
        }

        /// <summary>
        /// Destroys every scene object (OnDisable and OnDestroy are sent) and forgets all state.
        /// </summary>
        internal static void Clear()
        {
            foreach (Transform root in roots__.ToArray())
            {
                DestroyNow(root.gameObject__);
            }
            roots__.Clear();
            behaviours__.Clear();
            pendingDestroys__.Clear();
            Coroutines.Clear();
            Invokes.Clear();
        }
    }
}
