/*
 * Draws a UI polygon from the points passed to SetPoints, with one vertex per point and a triangle
 * fan from the first point. On each mesh rebuild it passes the fill and outline colors, the points
 * after the first, the outline width and the canvas-space centre to its material. Awake creates
 * that material from the Unlit/Outline shader, so the property names used here must match that
 * shader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CustomShape : MaskableGraphic
{
    [SerializeField]
    private Color  outlineColor;
    [SerializeField]
    [Range(0f,20f)]
    private float outlineWidth = 4f;

    private List<Vector2> posList;
    private List<UIVertex> vertexList;
    private List<int> indices;

    [SerializeField]
    private Canvas canvas;
    private RectTransform rootRect;
    private Camera uiCamera;

    public void SetPoints(List<Vector2> list)
    {
        // vertexList and indices are built only here, so OnPopulateMesh draws whatever the last
        // SetPoints call produced.
        posList = list;
        ResetPoints();
        ResetIndices();
    }


    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        vh.AddUIVertexStream(vertexList, indices);

        this.material.SetVector("_Color", color);
        this.material.SetVector("_OutlineColor", outlineColor);
        if (posList != null)
        {
            List<Vector4> pList = new List<Vector4>();
            // Starts at index 1, so the first point is not sent in _Points and _PointsCount is one
            // less than the number of points.
            for (int i = 1; i < posList.Count; ++i)
            {
                pList.Add(new Vector4(posList[i].x,posList[i].y,0,0));
            }
            this.material.SetVectorArray("_Points", pList);
            this.material.SetInt("_PointsCount", pList.Count);
            this.material.SetFloat("_OutlineWidth", outlineWidth);
        }
        // The centre is sent only when a canvas is assigned and a camera is found for it.
        if (UICamera != null)
        {
            var center = WorldToCanvasRect(RootRect.position);
            this.material.SetVector("_Center", center);
        }
    }


    private RectTransform RootRect
    {
        get { return rootRect ?? GetComponent<RectTransform>(); }
    }

    private Camera UICamera
    {
        get
        {
            if (canvas==null)return null;
            return uiCamera ?? canvas.worldCamera;
        }
    }

    private void ResetPoints()
    {
        vertexList = new List<UIVertex>();
        for (int i = 0; i < posList.Count; i++)
        {
            vertexList.Add(GetVertext(posList[i], this.color));
        }
    }

    private void ResetIndices()
    {
        // Fan triangulation. For 5 points end is 4, giving (0,1,2), (0,2,3), (0,3,4) and then
        // (0,4,1). For 3 points the loop adds nothing and the single triangle is (0,1,2).
        int end = 0;
        if (posList.Count >= 4)
        {
            end = posList.Count - 1;
        }
        else if(posList.Count == 3)
        {
            end = 1;
        }
        indices = new List<int>();
        for (int i = 1; i < end; i++)
        {
            indices.Add(0);
            indices.Add(i);
            indices.Add(i + 1);
        }
        indices.Add(0);
        indices.Add(end);
        indices.Add(posList.Count == 3 ? 2 : 1);
    }


    private UIVertex GetVertext(Vector2 pos, Color c)
    {
        return new UIVertex
        {
            position = pos,
            color = c,
            uv0 = Vector2.zero
        };
    }

    private Vector2 WorldToCanvasRect(Vector3 worldPos)
    {
        var screen = UICamera.WorldToScreenPoint(worldPos);
        var result = Vector2.zero;
        // Goes from world position to screen point to a local point in the canvas rect. Returns
        // zero if the point cannot be mapped.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, screen, UICamera, out result))
        {
            return result;
        }
        return Vector2.zero;
    }

    protected override void Awake()
    {
        base.Awake();
        this.material = new Material(Shader.Find("Unlit/Outline"));
    }


}
