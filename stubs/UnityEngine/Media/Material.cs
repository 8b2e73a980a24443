// Stand-in for the Unity engine: Material and Shader (properties kept in dictionaries, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // Every name is found: the stand-in has no shader list to miss from.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        /// <summary>
        /// Fixed at 2000 for every shader here; Unity returns the queue the shader declares, such
        /// as 3000 for transparent ones.
        /// </summary>
        public int renderQueue
        {
            get { return 2000; }
        }
    }

    public class Material : Object
    {
        // The property tables. They sit in one object that knows its material, so a material that
        // was copied field by field (rather than through new Material) takes its own tables first.
        private sealed class Properties
        {
            public Material owner;
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
            public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
            public Dictionary<string, Vector4> scaleOffsets = new Dictionary<string, Vector4>();
            public Dictionary<string, float> procedural = new Dictionary<string, float>();

            public Properties Copy(Material newOwner)
            {
                Properties p = new Properties();
                p.owner = newOwner;
                p.floats = new Dictionary<string, float>(floats);
                p.vectors = new Dictionary<string, Vector4>(vectors);
                p.textures = new Dictionary<string, Texture>(textures);
                p.scaleOffsets = new Dictionary<string, Vector4>(scaleOffsets);
                p.procedural = new Dictionary<string, float>(procedural);
                return p;
            }
        }

        private Shader m_Shader;
        private int m_RenderQueue = -1;
        private Properties m_Properties;
        // The renderer whose .material made this copy (Unity clones again for any other renderer).
        [System.NonSerialized] internal Renderer m_Owner;

        // Blank placeholder (what Resources.Load gives for missing art).
        public Material()
            : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            m_Properties = new Properties();
            m_Properties.owner = this;
            // A new material here starts with only _Color (white) and _MainTex (none); Unity takes
            // its properties and their defaults from the shader.
            m_Properties.vectors["_Color"] = new Vector4(1f, 1f, 1f, 1f);
            m_Properties.textures["_MainTex"] = null;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            m_Properties = source.Props.Copy(this);
            name = source.name;
        }

        private Properties Props
        {
            get
            {
                if (!ReferenceEquals(m_Properties.owner, this))
                {
                    m_Properties = m_Properties.Copy(this);
                }
                return m_Properties;
            }
        }

        // A renderer's own copy keeps the subtype (ProceduralMaterial).
        internal virtual Material Clone()
        {
            return new Material(this);
        }

        internal Dictionary<string, float> ProceduralFloats
        {
            get { return Props.procedural; }
        }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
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

        public Color GetColor(string name)
        {
            Vector4 v;
            Props.vectors.TryGetValue(name, out v);
            return new Color(v.x, v.y, v.z, v.w);
        }

        public void SetColor(string name, Color value)
        {
            Props.vectors[name] = new Vector4(value.r, value.g, value.b, value.a);
        }

        public void SetFloat(string name, float value)
        {
            Props.floats[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            Props.textures.TryGetValue(name, out t);
            return t;
        }

        public void SetTexture(string name, Texture value)
        {
            Props.textures[name] = value;
        }

        private Vector4 ScaleOffset(string name)
        {
            Vector4 st;
            if (!Props.scaleOffsets.TryGetValue(name, out st))
            {
                st = new Vector4(1f, 1f, 0f, 0f);
            }
            return st;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector4 st = ScaleOffset(name);
            return new Vector2(st.z, st.w);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            Vector4 st = ScaleOffset(name);
            Props.scaleOffsets[name] = new Vector4(st.x, st.y, value.x, value.y);
        }
    }
}
