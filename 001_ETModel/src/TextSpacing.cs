/*
 * Widens character spacing by moving each glyph's vertices right by _textSpacing times its
 * character index. The vertex stream holds six vertices (two triangles) per glyph, but
 * VertexHelper stores four per glyph, so each changed stream vertex is written back to its
 * matching quad vertex.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
//修改Text组件字符间距的类(在ComboText文本后添加Menu可以看到效果)
[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1;

    public override void ModifyMesh(VertexHelper vh)
    {
        // vh.currentVertCount -->字符的最大顶点数
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        //每6个一个循环（mesh为2个Quad的时候，第四个和第五个顶点坐标相同，第二个和第三个顶点坐标相同）
        int count = vh.currentIndexCount;
        // Starts at 6 so the first glyph stays in place.
        for (int i = 6; i < count; i++)
        {
            UIVertex temp = vertexList[i];
            //每个顶点偏移 (i/6) * 1
            //每一个Mesh顶点偏一次
            //由于没有系统的队顶点拆分，所以不能用4取余

            temp.position += new Vector3(_textSpacing * (i / 6), 0, 0);
            vertexList[i] = temp;
            if (i % 6 <= 2)
            {
                // Stream positions 0 to 2 map directly to quad vertices 0 to 2. Example: i = 14 is
                // glyph 2 and goes to vertex 10, shifted by 2 * _textSpacing.
                vh.SetUIVertex(temp, i / 6 * 4 + i % 6);
            }

            //第四个点的位置是由第三个点控制的
            if (i % 6 == 4)
            {
                // Stream position 4 is quad vertex 3. Example: i = 16 goes to vertex 11. Positions
                // 3 and 5 repeat vertices already written.
                vh.SetUIVertex(temp, i / 6 * 4 + i % 6 - 1);
            }
        }
    }
}
