/*
 * Mirrors a UI Graphic's mesh horizontally, vertically or both about the centre of its
 * RectTransform rect. The Graphic calls ModifyMesh while rebuilding its vertices. Changing either
 * property, or editing it in the inspector, marks the vertices dirty so the flip is applied again.
 */
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(Graphic))]
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/Effects/Flipping")]
    public class Flipping : MonoBehaviour, IMeshModifier
    {
       [SerializeField]
        private bool horizontal = false;
        [SerializeField]
        private bool veritical = false;

        public bool Horizontal
        {
            get
            {
                return horizontal;
            }
            set
            {
                horizontal = value;
                OnValidate();
            }
        }

        public bool Vertical
        {
            get
            {
                return veritical;
            }
            set
            {
                veritical = value;
                OnValidate();
            }
        }

        protected void OnValidate()
        {
            GetComponent<Graphic>().SetVerticesDirty();
        }

        #region IMeshModifier Support 
        public void ModifyMesh(VertexHelper verts)
        {
            RectTransform rt = transform as RectTransform;
            for (int i = 0; i < verts.currentVertCount; i++)
            {
                UIVertex vertext = new UIVertex();
                verts.PopulateUIVertex(ref vertext, i);
                // Reflects each vertex about the rect centre: x' = 2·cx − x. With the centre at
                // 10, a vertex at x 30 becomes 30 + (10 − 30)·2 = −10.
                vertext.position = new Vector3(
                    horizontal ? (vertext.position.x + (rt.rect.center.x - vertext.position.x) * 2) : vertext.position.x,
                    veritical ? (vertext.position.y + (rt.rect.center.y - vertext.position.y) * 2) : vertext.position.y,
                    vertext.position.z);
                verts.SetUIVertex(vertext, i);
            }
        }

        public void ModifyMesh(Mesh mesh)
        {
        }

        #endregion
    }
}
