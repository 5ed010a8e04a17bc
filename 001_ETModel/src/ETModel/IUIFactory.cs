/*
 * Creates the UI of a type name from a GameObject; removes one.
 */
using UnityEngine;

namespace ETModel
{
    public interface IUIFactory
    {
        UI Create(Scene scene, string type, GameObject gameObject);
        void Remove(string type);
    }
}
