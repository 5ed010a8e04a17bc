// Stand-in for the Unity engine's UI (see README.md): Mesh, the vertex and index arrays a UI rebuild fills.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] vertices__ = new Vector3[0];
        private Vector3[] normals__ = new Vector3[0];
        private Vector4[] tangents__ = new Vector4[0];
        private Color32[] colors32__ = new Color32[0];
        // Texture coordinates are kept as Vector4 so VertexHelper(Mesh) gets back what FillMesh put in.
        private Vector4[] uv0__ = new Vector4[0];
        private Vector4[] uv1__ = new Vector4[0];
        private int[] triangles__ = new int[0];

        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])vertices__.Clone(); }
            set { vertices__ = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])normals__.Clone(); }
            set { normals__ = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])tangents__.Clone(); }
            set { tangents__ = value == null ? new Vector4[0] : (Vector4[])value.Clone(); }
        }

        public Color32[] colors32
        {
            get { return (Color32[])colors32__.Clone(); }
            set { colors32__ = value == null ? new Color32[0] : (Color32[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])triangles__.Clone(); }
            // Stores any indices without checking them against the vertex count, unlike Unity,
            // which refuses triangles that point past the vertices.
            set { triangles__ = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public void Clear()
        {
            vertices__ = new Vector3[0];
            normals__ = new Vector3[0];
            tangents__ = new Vector4[0];
            colors32__ = new Color32[0];
            uv0__ = new Vector4[0];
            uv1__ = new Vector4[0];
            triangles__ = new int[0];
        }

        /// <summary>
        /// Full texture coordinates of channel 0 or 1, for VertexHelper.
        /// </summary>
        internal Vector4[] GetUVChannel(int channel)
        {
            return (Vector4[])(channel == 0 ? uv0__ : uv1__).Clone();
        }

        internal void SetUVChannel(int channel, Vector4[] uvs)
        {
            if (channel == 0)
            {
                uv0__ = (Vector4[])uvs.Clone();
            }
            else
            {
                uv1__ = (Vector4[])uvs.Clone();
            }
        }
    }
}
