/*
 * Keeps a UI element over a world-space Target. Each LateUpdate projects the target with
 * MainCamera and hides the parent's Canvas when the point is off screen. Otherwise it maps the
 * point into the parent rect through UICamera and lifts it by Height.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class XXFollowTarget : MonoBehaviour
{
    public Transform Target;
    public Camera UICamera;
    public Camera MainCamera;
    public float Height = 0;

    RectTransform rootRect;
    RectTransform selfRect;
    Canvas canvas;
    Vector3 screenPos = Vector3.zero;
    bool bVisible = true;

    /// <summary>
    /// Awake expects a parent whose RectTransform also carries the Canvas; MainCamera is reset to
    /// Camera.main here.
    /// </summary>
    void Awake()
    {
        selfRect = transform.GetComponent<RectTransform>();
        rootRect = transform.parent.GetComponent<RectTransform>();
        canvas = rootRect.GetComponent<Canvas>();
        MainCamera = Camera.main;
    }
    void LateUpdate()
    {
        if(Target == null)return ;
        if(MainCamera == null)return ;
        if(UICamera == null)return ;

        screenPos =  MainCamera.WorldToScreenPoint(Target.position);
        // A target behind the camera (negative depth) is off screen too.
        if(screenPos.z < 0 || screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            bVisible = false;
            // This toggles the whole parent canvas, not just this element.
            canvas.enabled = false;
        }
        else
        {
            bVisible = true;
            canvas.enabled = true;
        }

        if(bVisible)
        {
            Vector2 pos = Vector2.zero;
            if(RectTransformUtility.ScreenPointToLocalPointInRectangle(rootRect,screenPos,UICamera,out pos))
            {
                pos.y += Height;
                selfRect.anchoredPosition3D = pos;
            }   
        }
    }
}
