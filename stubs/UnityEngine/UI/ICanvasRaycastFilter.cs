// Stand-in for the Unity engine's UI (see README.md): ICanvasRaycastFilter, a component's say in whether a UI raycast hits it at a point.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
