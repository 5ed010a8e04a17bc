/*
 * Sets up the object's CanvasScaler, adding one if absent, to scale with screen size, matching
 * height when Init.ScreenAdjustor is zero and width otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using ETModel;

/// <summary>
/// UI 按屏幕自适应
/// </summary>
public class XXAutoScreen : MonoBehaviour
{
    void Start()
    {
        var cs = gameObject.GetComponent<CanvasScaler>();
        if (cs == null)
        {
            cs = gameObject.AddComponent<CanvasScaler>();
        }

        cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        cs.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        cs.referencePixelsPerUnit = 100f;
        cs.matchWidthOrHeight = Init.ScreenAdjustor == 0f ? 1.0f : 0.0f;
	}
}
