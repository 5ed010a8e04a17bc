// Stand-in for the Unity engine's UI (see README.md): PointerInput, the internal entry through which the Host routes pointer events to UI handlers.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The host names the GameObject under the pointer (there is no screen raycast). Events go
    /// through the current EventSystem; without one nothing is sent, as in Unity.
    /// </summary>
    internal static class PointerInput
    {
        internal const int MouseId = -1;

        // Pointer ids that the host routed to a UI object, kept until the next end of frame: a
        // click routed between frames is seen by the Updates of the frame that follows.
        private static readonly HashSet<int> overPointers__ = new HashSet<int>();
        private static readonly Action endOfFrame__ = OnEndOfFrame;

        /// <summary>
        /// A left click at the screen position. Like Unity, the click goes to the nearest object,
        /// the target or one of its parents, that has an active IPointerClickHandler, and to every
        /// such handler on that object. A handler's exception is logged and the others still run.
        /// </summary>
        internal static void Click(GameObject target, Vector2 position, int pointerId = MouseId)
        {
            Send(target, "OnPointerClick", position, pointerId);
        }

        /// <summary>
        /// A pointer event (the handler method's name, e.g. "OnPointerDown") at the screen position.
        /// Enter and exit go to every object from the target up, with a handler; the other events
        /// to the nearest one that has a handler, as in Unity.
        /// </summary>
        internal static void Send(GameObject target, string handlerName, Vector2 position, int pointerId = MouseId)
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || target == null || !target.activeInHierarchy)
            {
                return;
            }
            MarkOver(pointerId);
            PointerEventData eventData = new PointerEventData(eventSystem);
            eventData.pointerId = pointerId;
            eventData.position = position;
            eventData.pressPosition = position;
            bool all = handlerName == "OnPointerEnter" || handlerName == "OnPointerExit";
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (IEventSystemHandler handler in GetHandlers<IEventSystemHandler>(t.gameObject))
                {
                    foreach (Type type in handler.GetType().GetInterfaces())
                    {
                        System.Reflection.MethodInfo method = type.GetMethod(handlerName, new[] { typeof(PointerEventData) });
                        if (method == null)
                        {
                            continue;
                        }
                        handled = true;
                        try
                        {
                            method.Invoke(handler, System.Reflection.BindingFlags.DoNotWrapExceptions, null, new object[] { eventData }, null);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
                if (handled && !all)
                {
                    return;
                }
            }
        }

        internal static bool IsOverGameObject(int pointerId)
        {
            return overPointers__.Contains(pointerId);
        }

        private static void MarkOver(int pointerId)
        {
            overPointers__.Add(pointerId);
            if (!Host.EndOfFrameHooks.Contains(endOfFrame__))
            {
                Host.EndOfFrameHooks.Add(endOfFrame__);
            }
        }

        private static void OnEndOfFrame()
        {
            overPointers__.Clear();
        }

        /// <summary>
        /// Components of the object implementing T; a Behaviour must be active and enabled.
        /// </summary>
        private static List<T> GetHandlers<T>(GameObject go) where T : class
        {
            List<T> result = new List<T>();
            foreach (Component component in go.GetComponents<Component>())
            {
                T handler = component as T;
                if (handler == null)
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                result.Add(handler);
            }
            return result;
        }
    }
}
