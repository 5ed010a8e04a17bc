// Stand-in for the Unity engine's UI (see README.md): VertexHelper, the vertex and index lists a Graphic fills in OnPopulateMesh.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds a UI mesh as parallel per-vertex lists (position, colour, uv0, uv1, normal, tangent)
    /// plus a flat triangle index list; graphics append to it in OnPopulateMesh, effects read and
    /// rewrite vertices by index, and FillMesh copies the lists into a Mesh.
    /// </summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<Vector3> positions__ = new List<Vector3>();
        private readonly List<Color32> colors__ = new List<Color32>();
        private readonly List<Vector4> uv0s__ = new List<Vector4>();
        private readonly List<Vector4> uv1s__ = new List<Vector4>();
        private readonly List<Vector3> normals__ = new List<Vector3>();
        private readonly List<Vector4> tangents__ = new List<Vector4>();
        private readonly List<int> indices__ = new List<int>();

        private static readonly Vector4 DefaultTangent = new Vector4(1f, 0f, 0f, -1f);
        private static readonly Vector3 DefaultNormal = Vector3.back;

        public VertexHelper()
        {
        }

        /// <summary>
        /// Starts from the mesh's vertices and triangles, as BaseMeshEffect.ModifyMesh(Mesh) does.
        /// </summary>
        public VertexHelper(Mesh m)
        {
            positions__.AddRange(m.vertices);
            colors__.AddRange(m.colors32);
            uv0s__.AddRange(m.GetUVChannel(0));
            uv1s__.AddRange(m.GetUVChannel(1));
            normals__.AddRange(m.normals);
            tangents__.AddRange(m.tangents);
            indices__.AddRange(m.triangles);
        }

        public int currentVertCount
        {
            get { return positions__.Count; }
        }

        public int currentIndexCount
        {
            get { return indices__.Count; }
        }

        public void Clear()
        {
            positions__.Clear();
            colors__.Clear();
            uv0s__.Clear();
            uv1s__.Clear();
            normals__.Clear();
            tangents__.Clear();
            indices__.Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex.position = positions__[i];
            vertex.color = colors__[i];
            vertex.uv0 = uv0s__[i];
            vertex.uv1 = uv1s__[i];
            vertex.normal = normals__[i];
            vertex.tangent = tangents__[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            positions__[i] = vertex.position;
            colors__[i] = vertex.color;
            uv0s__[i] = vertex.uv0;
            uv1s__[i] = vertex.uv1;
            normals__[i] = vertex.normal;
            tangents__[i] = vertex.tangent;
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            if (positions__.Count >= 65000)
            {
                throw new ArgumentException("Mesh can not have more than 65000 vertices");
            }
            mesh.vertices = positions__.ToArray();
            mesh.colors32 = colors__.ToArray();
            mesh.SetUVChannel(0, uv0s__.ToArray());
            mesh.SetUVChannel(1, uv1s__.ToArray());
            mesh.normals = normals__.ToArray();
            mesh.tangents = tangents__.ToArray();
            mesh.triangles = indices__.ToArray();
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0, Vector4 uv1, Vector3 normal, Vector4 tangent)
        {
            positions__.Add(position);
            colors__.Add(color);
            uv0s__.Add(uv0);
            uv1s__.Add(uv1);
            normals__.Add(normal);
            tangents__.Add(tangent);
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            AddVert(position, color, uv0, Vector4.zero, DefaultNormal, DefaultTangent);
        }

        public void AddVert(UIVertex v)
        {
            AddVert(v.position, v.color, v.uv0, v.uv1, v.normal, v.tangent);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices__.Add(idx0);
            indices__.Add(idx1);
            indices__.Add(idx2);
        }

        /// <summary>
        /// Four vertices and the triangles (0,1,2) and (2,3,0) of the quad.
        /// </summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int startIndex = currentVertCount;
            for (int i = 0; i < 4; i++)
            {
                AddVert(verts[i]);
            }
            AddTriangle(startIndex, startIndex + 1, startIndex + 2);
            AddTriangle(startIndex + 2, startIndex + 3, startIndex);
        }

        /// <summary>
        /// Adds the vertices, and the indices as they are (as Unity does: meant for an empty helper).
        /// </summary>
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            // Neither list is checked for null here, so a null verts or indices throws, whereas
            // Unity's VertexHelper skips a null list.
            verts.ForEach(AddVert);
            indices__.AddRange(indices);
        }

        /// <summary>
        /// One entry per index, so a quad gives six vertices.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (stream == null)
            {
                return;
            }
            stream.Clear();
            for (int i = 0; i < indices__.Count; i++)
            {
                UIVertex vertex = new UIVertex();
                PopulateUIVertex(ref vertex, indices__[i]);
                stream.Add(vertex);
            }
        }
    }
}
