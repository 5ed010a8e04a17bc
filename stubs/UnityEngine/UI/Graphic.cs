// Stand-in for the Unity engine's UI (see README.md): Graphic, the base of the UI graphics, and the end-of-frame mesh rebuild.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A rebuild runs at the end of the frame (from Host.EndOfFrameHooks) for every active graphic
    /// marked dirty or whose rect size changed: OnPopulateMesh into one shared VertexHelper, then
    /// ModifyMesh of every IMeshModifier on the GameObject, and the result goes to the
    /// CanvasRenderer (canvasRenderer.GetMesh() reads it back).
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private static readonly List<Graphic> dirtyGraphics__ = new List<Graphic>();
        private static readonly HashSet<Graphic> dirtySet__ = new HashSet<Graphic>(ReferenceEqualityComparer.Instance);
        private static readonly List<Graphic> enabledGraphics__ = new List<Graphic>();
        private static readonly Action rebuildPass__ = RebuildPass;
        private static readonly VertexHelper vertexHelper__ = new VertexHelper();
        private static Mesh workerMesh__;
        private static Material defaultGraphicMaterial__;

        [SerializeField]
        protected Material m_Material;

        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        [NonSerialized]
        private CanvasRenderer canvasRenderer__;

        [NonSerialized]
        private bool vertsDirty__;

        [NonSerialized]
        private bool materialDirty__;

        [NonSerialized]
        private bool built__;

        [NonSerialized]
        private Rect builtRect__;

        [NonSerialized]
        private Coroutine crossFade__;

        protected Graphic()
        {
        }

        /// <summary>
        /// The shared material of graphics that have none of their own (the canvas default in Unity).
        /// </summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (defaultGraphicMaterial__ == null)
                {
                    // Unity's defaultGraphicMaterial hands back the canvas default from
                    // Canvas.GetDefaultCanvasMaterial(); this stub instead makes its own Material
                    // from Shader.Find("UI/Default") on first use and keeps that one.
                    defaultGraphicMaterial__ = new Material(Shader.Find("UI/Default"));
                    defaultGraphicMaterial__.name = "Default UI Material";
                }
                return defaultGraphicMaterial__;
            }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                {
                    return;
                }
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        /// <summary>
        /// Kept only: the stand-in has one mesh generation.
        /// </summary>
        protected bool useLegacyMeshGeneration { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>
        /// The CanvasRenderer of the GameObject, added when missing.
        /// </summary>
        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (canvasRenderer__ == null)
                {
                    canvasRenderer__ = GetComponent<CanvasRenderer>();
                    if (canvasRenderer__ == null)
                    {
                        canvasRenderer__ = gameObject.AddComponent<CanvasRenderer>();
                    }
                }
                return canvasRenderer__;
            }
        }

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Inactive graphics are skipped, as in Unity: OnEnable marks everything dirty again.
        /// </summary>
        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
            {
                return;
            }
            vertsDirty__ = true;
            QueueRebuild();
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
            {
                return;
            }
            materialDirty__ = true;
            QueueRebuild();
        }

        /// <summary>
        /// Moves canvasRenderer's alpha linearly to alpha over duration seconds (game or real
        /// time), one step per frame.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (crossFade__ != null)
            {
                StopCoroutine(crossFade__);
            }
            crossFade__ = StartCoroutine(CrossFadeAlphaRoutine(canvasRenderer.GetAlpha(), alpha, duration, ignoreTimeScale));
        }

        private System.Collections.IEnumerator CrossFadeAlphaRoutine(float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float elapsed = 0f; elapsed < duration; )
            {
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
                yield return null;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            }
            canvasRenderer.SetAlpha(to);
        }

        public Rect GetPixelAdjustedRect()
        {
            RectTransform rt = rectTransform;
            // Gives the rect unchanged, with no pixel snapping, unlike Unity, which snaps it to
            // whole pixels when the graphic's canvas is pixel perfect; with no RectTransform this
            // stub gives an empty rect at the origin.
            return rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!enabledGraphics__.Contains(this))
            {
                enabledGraphics__.Add(this);
            }
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            enabledGraphics__.Remove(this);
            if (canvasRenderer__ != null)
            {
                canvasRenderer__.Clear();
            }
            built__ = false;
            base.OnDisable();
        }

        /// <summary>
        /// A quad over the rect in the graphic's colour, uv (0,0) to (1,1).
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            float xMin = r.x;
            float yMin = r.y;
            float xMax = r.x + r.width;
            float yMax = r.y + r.height;
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(xMin, yMin, 0f), color32, new Vector4(0f, 0f, 0f, 0f));
            vh.AddVert(new Vector3(xMin, yMax, 0f), color32, new Vector4(0f, 1f, 0f, 0f));
            vh.AddVert(new Vector3(xMax, yMax, 0f), color32, new Vector4(1f, 1f, 0f, 0f));
            vh.AddVert(new Vector3(xMax, yMin, 0f), color32, new Vector4(1f, 0f, 0f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected virtual void UpdateGeometry()
        {
            RectTransform rt = rectTransform;
            if (rt != null && rt.rect.width >= 0f && rt.rect.height >= 0f)
            {
                OnPopulateMesh(vertexHelper__);
            }
            else
            {
                vertexHelper__.Clear();
            }

            foreach (Component component in GetComponents<Component>())
            {
                IMeshModifier modifier = component as IMeshModifier;
                if (modifier != null)
                {
                    modifier.ModifyMesh(vertexHelper__);
                }
            }

            if (workerMesh__ == null)
            {
                workerMesh__ = new Mesh();
                workerMesh__.name = "Shared UI Mesh";
            }
            vertexHelper__.FillMesh(workerMesh__);
            canvasRenderer.SetMesh(workerMesh__);
        }

        protected virtual void UpdateMaterial()
        {
            // Sends the material as it is, with no IMaterialModifier pass and no texture, unlike
            // Unity, which sets materialForRendering (after modifiers such as Mask) and
            // mainTexture on the CanvasRenderer.
            canvasRenderer.SetMaterial(material, 0);
        }

        private void QueueRebuild()
        {
            if (dirtySet__.Add(this))
            {
                dirtyGraphics__.Add(this);
            }
            EnsureRebuildPass();
        }

        private static void EnsureRebuildPass()
        {
            if (!Host.EndOfFrameHooks.Contains(rebuildPass__))
            {
                Host.EndOfFrameHooks.Add(rebuildPass__);
            }
        }

        /// <summary>
        /// Runs from the host's end-of-frame hooks, unlike Unity, where graphics are rebuilt in
        /// Canvas.willRenderCanvases after the layout pass and just before the canvases draw.
        /// </summary>
        private static void RebuildPass()
        {
            // A graphic whose rect size changed since its last build is rebuilt too.
            enabledGraphics__.RemoveAll(g => g == null || !g.IsActive());
            foreach (Graphic graphic in enabledGraphics__)
            {
                if (graphic.built__ && !SameRect(graphic.GetPixelAdjustedRect(), graphic.builtRect__))
                {
                    graphic.SetVerticesDirty();
                }
            }

            if (dirtyGraphics__.Count == 0)
            {
                return;
            }
            Graphic[] pending = dirtyGraphics__.ToArray();
            dirtyGraphics__.Clear();
            dirtySet__.Clear();
            foreach (Graphic graphic in pending)
            {
                if (graphic == null || !graphic.IsActive())
                {
                    continue;
                }
                try
                {
                    graphic.Rebuild();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static bool SameRect(Rect a, Rect b)
        {
            return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        }

        private void Rebuild()
        {
            // There is no cull check here, unlike Unity, which skips the whole rebuild while
            // canvasRenderer.cull is set.
            if (vertsDirty__)
            {
                vertsDirty__ = false;
                built__ = true;
                builtRect__ = GetPixelAdjustedRect();
                UpdateGeometry();
            }
            if (materialDirty__)
            {
                materialDirty__ = false;
                UpdateMaterial();
            }
        }
    }
}
