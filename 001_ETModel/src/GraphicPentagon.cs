/*
 * Draws a filled radar-style polygon as a UI Graphic, with one corner per index up to size. Each
 * corner lies on the line from the center transform toward the matching max-point transform,
 * scaled by current value over max value. SetMaxValue must be called before SetCurrentValue, which
 * clamps the values and marks the vertices dirty so Unity rebuilds the mesh. OnPopulateMesh then
 * builds a triangle fan around the center and moves the listCurrentPoint transforms onto the new
 * corners.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GraphicPentagon : Graphic
{
    [SerializeField]
    Transform tsCenterPoint;
    [SerializeField]
    int size = 5;
    [SerializeField]
    List<Transform> listCurrentPoint = new List<Transform>();
    [SerializeField]
    List<Transform> listMaxPoint = new List<Transform>();

    Vector3[] arrayCurrentPosition;
    float[] arrayMaxValue;
    float[] arrayCurrentValue;

    protected override void Awake()
    {
        // Sized once from size, so listMaxPoint and listCurrentPoint need at least size entries,
        // and changing size after Awake is not picked up.
        arrayCurrentPosition = new Vector3[size];
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        // Until both value arrays have been set, an empty mesh is drawn.
        if (null == arrayCurrentPosition
            || null == arrayMaxValue
            || null == arrayCurrentValue)
        { return; }

        float per;
        for (int i = 0; i < size; i++)
        {
            // An index with no value falls back to the full max corner. For example, current 3 of
            // max 6 gives per 0.5, so the corner sits halfway to its max point.
            if (i < arrayCurrentValue.Length && i < arrayMaxValue.Length)
            {
                per = arrayCurrentValue[i] / arrayMaxValue[i];
            }
            else
            {
                per = 1;
            }

            arrayCurrentPosition[i] = (listMaxPoint[i].localPosition - tsCenterPoint.localPosition) * per;
        }

        // Vertex 0 is the center, and corners follow as vertices 1 to size.
        vh.AddVert(tsCenterPoint.localPosition, color, Vector3.zero);

        for (int i = 0; i < size; i++)
        {
            vh.AddVert(tsCenterPoint.localPosition + arrayCurrentPosition[i], color, Vector2.zero);
        }

        for (int i = 0; i < size; i++)
        {
            listCurrentPoint[i].localPosition = tsCenterPoint.localPosition + arrayCurrentPosition[i];
        }

        for (int i = 0; i < size; i++)
        {
            // The last triangle wraps back to vertex 1 to close the fan. With size 5 the triangles
            // are (0,1,2), (0,2,3), (0,3,4), (0,4,5) and (0,5,1).
            if (i == size - 1)
            {
                vh.AddTriangle(0, i + 1, 1);
                break;
            }

            vh.AddTriangle(0, i + 1, i + 2);
        }
    }

    public void SetMaxValue(params float[] value)
    {
        arrayMaxValue = value;
    }

    public void SetCurrentValue(params float[] value)
    {
        arrayCurrentValue = value;
        for (int i = 0; i < arrayCurrentValue.Length; i++)
        {
            // The values are clamped in place, so an array passed in directly is changed too. The
            // max array must be at least as long as this one.
            arrayCurrentValue[i] = Mathf.Clamp(arrayCurrentValue[i], 0, arrayMaxValue[i]);
        }
        SetVerticesDirty();
    }
}
