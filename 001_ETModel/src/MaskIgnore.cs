/*
 * Lets UI raycasts pass through inside the Target rectangle: a point inside Target is rejected,
 * and every point is accepted while Target is null.
 */
using UnityEngine;

public class MaskIgnore : MonoBehaviour, ICanvasRaycastFilter
{
    public RectTransform Target
    {
        get;
        set;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (null == Target)
        {
            return true;
        }

        return !RectTransformUtility.RectangleContainsScreenPoint(Target, sp, eventCamera);
    }
}
