/*
 * A mesh effect that tints a UI graphic's vertices with a color gradient along x or y. ModifyMesh
 * finds the range of vertex positions on the chosen axis and maps each vertex to a 0–1 position in
 * that range, minus Offset. It samples EffectGradient at that point and combines the result with
 * the vertex color using BlendMode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private GgradientType _gradientType = GgradientType.Horizontal;

    [SerializeField]
    [Range(-1f, 1f)]
    private float _offset = 0f;

    [SerializeField]
    private Blend _blendMode = Blend.Multiply;

    [SerializeField]
    private UnityEngine.Gradient _effectGradient = new UnityEngine.Gradient()
    {
        colorKeys = new GradientColorKey[]
        {
              new GradientColorKey(Color.black, 0f),
              new GradientColorKey(Color.white, 1f)
        }
    };
    public Blend BlendMode
    {
        get
        {
            return _blendMode;
        }

        set
        {
            _blendMode = value;
        }
    }
    public UnityEngine.Gradient EffectGradient
    {
        get
        {
            return _effectGradient;
        }

        set
        {
            _effectGradient = value;
        }
    }
    public GgradientType GradientType
    {
        get
        {
            return _gradientType;
        }

        set
        {
            _gradientType = value;
        }
    }

    public float Offset
    {
        get
        {
            return _offset;
        }

        set
        {
            _offset = value;
        }
    }

    public override void ModifyMesh(VertexHelper helper)
    {
        // Skips disabled effects and empty meshes; vertexList[0] below needs at least one vertex.
        if (!IsActive() || helper.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();

        // The triangle stream is used only to measure the range. Colors are then written back one
        // vertex at a time through the helper.
        helper.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        switch (GradientType)
        {
            case GgradientType.Horizontal:
                float left = vertexList[0].position.x;
                float right = vertexList[0].position.x;
                float tempPos = 0f;
                // Starts both bounds at vertex 0, then scans down to index 1 to widen them to the
                // smallest and largest x.
                for (int index = count - 1; index >= 1; --index)
                {
                    tempPos = vertexList[index].position.x;
                    if (tempPos > right)
                    {
                        right = tempPos;
                    }
                    else if (tempPos < left)
                    {
                        left = tempPos;
                    }
                }
                // Stores the reciprocal of the width so each vertex needs only a multiply. With
                // left -50 and right 50, a vertex at x 0 with Offset 0 samples the gradient at
                // 0.5.
                float width = 1 / (right - left);
                UIVertex vertex = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; i++)
                {
                    helper.PopulateUIVertex(ref vertex, i);
                    // A positive Offset lowers every sample time: with Offset 0.25, the middle
                    // vertex samples at 0.25 instead of 0.5.
                    vertex.color = BlendColor(vertex.color, EffectGradient.Evaluate((vertex.position.x - left) * (width) - Offset));
                    helper.SetUIVertex(vertex, i);
                }
                break;
            case GgradientType.Vertical:
                float bottom = vertexList[0].position.y;
                float top = vertexList[0].position.y;
                float tempV = 0f;
                for (int index = count - 1; index >= 1; --index)
                {
                    tempV = vertexList[index].position.y;
                    if (tempV > top)
                    {
                        top = tempV;
                    }
                    else if (tempV < bottom)
                    {
                        bottom = tempV;
                    }
                }
                // Same as the horizontal case but on y, with bottom at 0 and top at 1.
                float height = 1 / (top - bottom);
                UIVertex _vertex = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; i++)
                {
                    helper.PopulateUIVertex(ref _vertex, i);
                    _vertex.color = BlendColor(_vertex.color, EffectGradient.Evaluate((_vertex.position.y - bottom) * (height) - Offset));
                    helper.SetUIVertex(_vertex, i);
                }
                break;
        }
    }

    /// <summary>
    /// Add can push channels above 1, and Multiply can only darken. Override ignores the vertex
    /// color and is also the fallback for any other mode.
    /// </summary>
    private Color BlendColor(Color colorA, Color colorB)
    {
        switch (BlendMode)
        {
            case Blend.Add:
                return colorA + colorB;
            case Blend.Multiply:
                return colorA * colorB;
            case Blend.Override:
            default:
                return colorB;
        }
    }
}
