// Stand-in for the Unity engine (see README.md): Renderer, MeshRenderer and SkinnedMeshRenderer, which keep their materials (nothing is drawn).
namespace UnityEngine
{
    /// <summary>
    /// sharedMaterial(s) are the materials as assigned. material/materials give this renderer's
    /// own copies ("name (Instance)"), made on first use and then used by the renderer, as in
    /// Unity.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] materials__ = new Material[0];
        private bool enabled__ = true;

        public bool enabled
        {
            get { return enabled__; }
            set { enabled__ = value; }
        }

        public Material sharedMaterial
        {
            get { return materials__.Length > 0 ? materials__[0] : null; }
            set
            {
                if (materials__.Length == 0)
                {
                    materials__ = new Material[1];
                }
                materials__[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])materials__.Clone(); }
            set { materials__ = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material material
        {
            get
            {
                if (materials__.Length == 0)
                {
                    return null;
                }
                materials__[0] = Own(materials__[0]);
                return materials__[0];
            }
            set
            {
                sharedMaterial = value;
                if (value != null)
                {
                    value.owner__ = this;
                }
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < materials__.Length; i++)
                {
                    materials__[i] = Own(materials__[i]);
                }
                return (Material[])materials__.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in materials__)
                {
                    if (m != null)
                    {
                        m.owner__ = this;
                    }
                }
            }
        }

        private Material Own(Material shared)
        {
            if (shared == null || ReferenceEquals(shared.owner__, this))
            {
                return shared;
            }
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            copy.owner__ = this;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// This stub has none of Unity's skinning members, such as sharedMesh, bones or rootBone; it
    /// only keeps materials through Renderer.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
