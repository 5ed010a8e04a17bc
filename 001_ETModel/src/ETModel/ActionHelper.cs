/*
 * Wraps the Action in a lambda so that it can be added as a UnityEvent listener.
 */
using System;
using UnityEngine.Events;

namespace ETModel
{
    public static class ActionHelper
    {
        public static void Add(UnityEvent unityEvent, Action action)
        {
            unityEvent.AddListener(() => action());
        }
    }
}
