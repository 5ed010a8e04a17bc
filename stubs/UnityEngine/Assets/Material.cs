// Stand-in for the Unity engine (see README.md): Material (a bag of named properties) and Shader (a name).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Properties are kept by name; one that was never set reads as its default (clear colour,
    /// 0, null). color is "_Color" and mainTexture "_MainTex", as in Unity.
    /// </summary>
    public class Material : Object
    {
        private Shader shader__;
        private Dictionary<string, Color> colors__ = new Dictionary<string, Color>();
        private Dictionary<string, float> floats__ = new Dictionary<string, float>();
        private Dictionary<string, Vector4> vectors__ = new Dictionary<string, Vector4>();
        private Dictionary<string, Vector4[]> vectorArrays__ = new Dictionary<string, Vector4[]>();
        private Dictionary<string, Texture> textures__ = new Dictionary<string, Texture>();
        private HashSet<string> keywords__ = new HashSet<string>();
        private int renderQueue__ = -1;

        /// <summary>
        /// The renderer whose own copy this is (see Renderer.material).
        /// </summary>
        internal Renderer owner__;

        public Material(Shader shader)
        {
            shader__ = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            shader__ = source.shader__;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader
        {
            get { return shader__; }
            set { shader__ = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            SetVector(name + "_ST_Offset", value);
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector4 offset = GetVector(name + "_ST_Offset");
            return new Vector2(offset.x, offset.y);
        }

        public void SetColor(string name, Color value)
        {
            colors__[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return colors__.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            floats__[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats__.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInt(string name, int value)
        {
            floats__[name] = value;
        }

        public int GetInt(string name)
        {
            return (int)GetFloat(name);
        }

        public void SetVector(string name, Vector4 value)
        {
            vectors__[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            Vector4 value;
            return vectors__.TryGetValue(name, out value) ? value : Vector4.zero;
        }

        public void SetVectorArray(string name, List<Vector4> values)
        {
            vectorArrays__[name] = values.ToArray();
        }

        public Vector4[] GetVectorArray(string name)
        {
            Vector4[] value;
            return vectorArrays__.TryGetValue(name, out value) ? value : null;
        }

        public void SetTexture(string name, Texture value)
        {
            textures__[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures__.TryGetValue(name, out value) ? value : null;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            colors__ = new Dictionary<string, Color>(mat.colors__);
            floats__ = new Dictionary<string, float>(mat.floats__);
            vectors__ = new Dictionary<string, Vector4>(mat.vectors__);
            vectorArrays__ = new Dictionary<string, Vector4[]>(mat.vectorArrays__);
            textures__ = new Dictionary<string, Texture>(mat.textures__);
            keywords__ = new HashSet<string>(mat.keywords__);
            renderQueue__ = mat.renderQueue__;
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders__ = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        /// <summary>
        /// The one Shader of that name (made on first use).
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (!shaders__.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                shaders__[name] = shader;
            }
            return shader;
        }
    }
}
