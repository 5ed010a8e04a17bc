// Stand-in for the Unity engine's UI (see README.md): CanvasRenderer, which keeps the mesh of the last Graphic rebuild.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Mesh mesh__;
        private float alpha__ = 1f;

        public float GetAlpha()
        {
            return alpha__;
        }

        public void SetAlpha(float alpha)
        {
            alpha__ = alpha;
        }

        /// <summary>
        /// Keeps a copy, as Unity does: the Graphic rebuild reuses one worker mesh for every graphic.
        /// </summary>
        public void SetMesh(Mesh mesh)
        {
            if (mesh == null)
            {
                mesh__ = null;
                return;
            }
            if (mesh__ == null)
            {
                mesh__ = new Mesh();
            }
            mesh__.vertices = mesh.vertices;
            mesh__.normals = mesh.normals;
            mesh__.tangents = mesh.tangents;
            mesh__.colors32 = mesh.colors32;
            mesh__.SetUVChannel(0, mesh.GetUVChannel(0));
            mesh__.SetUVChannel(1, mesh.GetUVChannel(1));
            mesh__.triangles = mesh.triangles;
        }

        public Mesh GetMesh()
        {
            return mesh__;
        }

        public void SetMaterial(Material material, int index)
        {
        }

        public void Clear()
        {
            mesh__ = null;
        }
    }
}
