/*
 * Soft clipping of child UI graphics to the rectangle of this object. FreshChildMaterial, from the
 * context menu, collects the children and gives each Image, RawImage and Text its own material
 * with a hidden shader. OnEnable empties that list, so nothing is clipped until FreshChildMaterial
 * runs again. Each frame, for every collected child, the rects of the child and of this object are
 * converted to canvas-local space. Per-edge fractions and feather offsets are then written to the
 * child's material, together with the child's bottom-left corner, size and colour. A canvas must
 * be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[
ExecuteInEditMode,
]
public class SemiMask : UIBehaviour
{
	[SerializeField]Canvas canvas = null;
	
	private Camera uiCamera = null;
	private MaskableGraphic[] childMaskableGraphics = null;
    private RectTransform[] childRects = null;
    private RectTransform rootRect = null;

    /// <summary>
    /// These shift each edge's feather offset (x top, y bottom, z left, w right) before the clamp.
    /// </summary>
    [Range(-1,1)] public float AlphaAreaX = 1f;
    [Range(-1,1)] public float AlphaAreaY = 1f;
    [Range(-1,1)] public float AlphaAreaZ = 1f;
    [Range(-1,1)] public float AlphaAreaW = 1f;
    float childSizeRate = 1f;
    float rectRate = 1f;

    [ContextMenu("Fresh Child Material")]
    public void FreshChildMaterial()
    {
        childMaskableGraphics = transform.GetComponentsInChildren<MaskableGraphic>(true);
        childRects = new RectTransform[childMaskableGraphics.Length];
        for (int i = 0; i < childMaskableGraphics.Length; i++)
        {

            // The root's own graphic is skipped, leaving its childRects slot null. The update loop
            // skips it with the same test, so that slot is never read.
            if (childMaskableGraphics[i].transform == transform)
                continue;

            // Other MaskableGraphic types keep their current material, but the update loop still
            // writes the mask properties to it.
            if (childMaskableGraphics[i] is Image
                || childMaskableGraphics[i] is RawImage)
                childMaskableGraphics[i].material = new Material(Shader.Find("Hidden/ImageAlpha"));
            if ( childMaskableGraphics[i] is Text )
                childMaskableGraphics[i].material = new Material(Shader.Find("Hidden/TextAlpha"));
            childRects[i] = childMaskableGraphics[i].GetComponent<RectTransform>();
        }
    }
    protected override void Awake()
    {
        base.Awake();
        rootRect = this.transform.GetComponent<RectTransform>();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // If this is null, UICamera falls back to reading canvas.worldCamera each time it is used.
        uiCamera = canvas.worldCamera;
        childMaskableGraphics = new MaskableGraphic[0];
    }

	void Update()
	{
        ChildMatSmoothMaskUpdate();
    }

    private Camera UICamera
    {
        get
        {
            return uiCamera ?? canvas.worldCamera;
        }
    }

    /// <summary> 子级材质Mask设置 </summary>
    void ChildMatSmoothMaskUpdate()
    {
        for (int i = 0; i < childMaskableGraphics.Length; i++)
        {
            if (childMaskableGraphics[i].transform == transform)
                continue;
            // 子级材质片元Mask判定
            Vector3 scaleRate = GetScale(childRects[i], childRects[i].localScale);

            Vector2 rootPosition = WorldToCanvasRect(rootRect.position);
            Vector2 childPosition = WorldToCanvasRect(childRects[i].position);

            Vector2 childSize = new Vector2(childRects[i].rect.width * scaleRate.x, childRects[i].rect.height * scaleRate.y);

            Vector2 child_LeftBottom = new Vector2(childPosition.x - childSize.x * childRects[i].pivot.x,
                                                    childPosition.y - childSize.y * childRects[i].pivot.y);

            float child_TopEdge = childPosition.y + (1 - childRects[i].pivot.y) * childSize.y;
            float child_BottomEdge = childPosition.y - childRects[i].pivot.y * childSize.y;
            float child_LeftEge = childPosition.x - childRects[i].pivot.x * childSize.x;
            float child_RightEdge = childPosition.x + (1 - childRects[i].pivot.x) * childSize.x;

            float m_TopEdge = rootPosition.y + (1 - rootRect.pivot.y) * rootRect.rect.height;
            float m_BottomEdge = rootPosition.y - rootRect.pivot.y * rootRect.rect.height;
            float m_LeftEge = rootPosition.x - rootRect.pivot.x * rootRect.rect.width;
            float m_RightEdge = rootPosition.x + (1 - rootRect.pivot.x) * rootRect.rect.width;

            Vector4 maskRect = new Vector4();
            // x and w are the top and right limits, y and z the bottom and left limits, all as
            // fractions of the child's size. Example: a 100-high child whose top is 20 above the
            // root's top gets x = 0.8, and a bottom 30 below the root's gets y = 0.3.
            maskRect.x = 1 - Mathf.Clamp01((child_TopEdge - m_TopEdge) / childSize.y);
            maskRect.y = Mathf.Clamp01((m_BottomEdge - child_BottomEdge) / childSize.y);
            maskRect.z = Mathf.Clamp01((m_LeftEge - child_LeftEge) / childSize.x);
            maskRect.w = 1 - Mathf.Clamp01((child_RightEdge - m_RightEdge) / childSize.x);

            Vector4 interval = new Vector4();
            // Signed distance of each edge inside the root, as a fraction of the child size, plus
            // AlphaArea, kept within ±1. Example: top 20 outside on a 100-high child with
            // AlphaAreaX 1 gives -0.2 + 1 = 0.8.
            interval.x = Mathf.Clamp((m_TopEdge - child_TopEdge) / childSize.y * childSizeRate + AlphaAreaX, -1f * rectRate, 1f * rectRate);
            interval.y = Mathf.Clamp((child_BottomEdge - m_BottomEdge) / childSize.y * childSizeRate + AlphaAreaY, -1f * rectRate, 1f * rectRate);
            interval.z = Mathf.Clamp((child_LeftEge - m_LeftEge) / childSize.x * childSizeRate + AlphaAreaZ, -1f * rectRate, 1f * rectRate);
            interval.w = Mathf.Clamp((m_RightEdge - child_RightEdge) / childSize.x * childSizeRate + AlphaAreaW, -1f * rectRate, 1f * rectRate);

            SetSmoothMask(childMaskableGraphics[i].material, interval, maskRect, child_LeftBottom, childSize, childMaskableGraphics[i].color);
        }
    }

    /// <summary> 世界坐标到UI画布上的坐标 </summary>
    private Vector2 WorldToCanvasRect(Vector3 worldPos)
    {
        Vector3 screenPos = UICamera.WorldToScreenPoint(worldPos);
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, screenPos, UICamera, out Vector2 localPoint))
        {
            return localPoint;
        }
        // When the point can't be mapped, the origin is returned.
        return Vector2.zero;
    }

    /// <summary> 子父级Mask指定矩形点 </summary>
    private void SetSmoothMask(Material target,
                                Vector4 interval,
                                Vector4 maskRect,
                                Vector2 leftBottom,
                                Vector2 rectSize,
                                Color color
        )
    {
        target.SetVector("_UV_Offset", interval);
        target.SetVector("_MaskRect", maskRect);
        target.SetVector("_LeftBottom", leftBottom);
        target.SetVector("_RectSize", rectSize);
        target.SetVector("_Color", color);
    }
    /// <summary> 根据缩放换算实际UI尺寸 </summary>
    Vector3 GetScale(Transform root, Vector3 scale)
    {
        Vector3 localScale = Vector3.one;
        if (root != rootRect)
        {
            Vector3 scaleRate = root.parent.localScale;
            localScale = new Vector3(scaleRate.x * scale.x, scaleRate.y * scale.y, scaleRate.z * scale.z);
            return GetScale(root.parent, localScale);
        }
        return scale;
    }
}
