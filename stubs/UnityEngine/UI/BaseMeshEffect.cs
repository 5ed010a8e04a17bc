// Stand-in for the Unity engine's UI (see README.md): BaseMeshEffect, the base of mesh effects on a Graphic.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        [NonSerialized]
        private Graphic graphic__;

        protected BaseMeshEffect()
        {
        }

        /// <summary>
        /// The Graphic on the same GameObject, null when there is none.
        /// </summary>
        protected Graphic graphic
        {
            get
            {
                if (graphic__ == null)
                {
                    graphic__ = GetComponent<Graphic>();
                }
                return graphic__;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }

        protected override void OnDisable()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
            base.OnDisable();
        }

        public virtual void ModifyMesh(Mesh mesh)
        {
            using (VertexHelper vh = new VertexHelper(mesh))
            {
                ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
