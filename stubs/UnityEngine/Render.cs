// Stand-in for the engine's rendering types: shaders, materials, textures, renderers, meshes, lights, cameras, gizmos and legacy Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_ByName = new Dictionary<string, Shader>();

        /// <summary>
        /// Any non-null name gives a shader in this stub, made on first request and reused after,
        /// unlike Unity, whose Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader shader;
            if (!s_ByName.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_ByName[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();
        internal Renderer instanceOwner;  // the renderer whose .material made this copy; not copied along

        public Material(Shader shader) { m_Shader = shader; }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            m_Shader = source.m_Shader;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureScales = new Dictionary<string, Vector2>(source.m_TextureScales);
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { Color v; return m_Colors.TryGetValue(name, out v) ? v : default(Color); }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { Texture v; return m_Textures.TryGetValue(name, out v) ? v : null; }
        public void SetTextureScale(string name, Vector2 value) { m_TextureScales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_TextureScales.TryGetValue(name, out v) ? v : new Vector2(1f, 1f); }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are ignored in this stub, which gives the texture no size,
        /// unlike Unity, where they set the texture's dimensions and depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class MovieTexture : Texture
    {
        /// <summary>
        /// A writable field in this stub, unlike Unity, where duration is read-only and comes from
        /// the imported movie.
        /// </summary>
        public float duration;  // seconds of real time the movie runs; set by whoever makes the movie
        bool m_Playing;
        float m_StartTime;

        public bool isPlaying { get { return m_Playing && Time.unscaledTime - m_StartTime < duration; } }

        public void Play()
        {
            if (isPlaying) return;
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_SharedMaterial;

        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; } }

        public Material material
        {
            get
            {
                if (m_SharedMaterial == null) return null;
                // A copy is made unless this renderer made the current one (a cloned renderer makes its own).
                if (ReferenceEquals(m_SharedMaterial.instanceOwner, this)) return m_SharedMaterial;
                var copy = new Material(m_SharedMaterial);
                copy.name = m_SharedMaterial.name + " (Instance)";
                copy.instanceOwner = this;
                m_SharedMaterial = copy;
                return copy;
            }
            set { m_SharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int vertexCount { get { return m_Vertices.Length; } }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                // With no enabled camera tagged MainCamera this stub falls back to any camera it
                // finds, unlike Unity, whose Camera.main then returns null.
                return Object.FindObjectOfType<Camera>();
            }
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which copies the source into the destination
        /// texture through the material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        static Color s_Color = new Color(1f, 1f, 1f, 1f);

        public static Color color { get { return s_Color; } set { s_Color = value; } }
        /// <summary>
        /// DrawCube and DrawIcon draw nothing in this stub, unlike Unity, which draws them in the
        /// editor's views.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float length;
        internal Animation owner;
        float m_Time;         // time at m_StartTime while playing, else the current time
        float m_StartTime;    // Time.time when playing (re)started from m_Time
        bool m_Playing;
        bool m_Finished;      // reached the end on its own: the next Play starts over

        public float time
        {
            get { Settle(); return m_Playing ? m_Time + (Time.time - m_StartTime) : m_Time; }
            set { m_Time = value; m_StartTime = Time.time; m_Finished = false; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public bool enabled { get { Settle(); return m_Playing; } }

        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }

        internal void Play()
        {
            Settle();
            if (m_Finished) { m_Time = 0f; m_Finished = false; }
            if (!m_Playing) { m_Playing = true; m_StartTime = Time.time; }
        }

        internal void Stop()
        {
            Settle();
            m_Playing = false;
            m_Time = 0f;
            m_Finished = false;
        }

        // Stops the state once its time has run off the end of the clip, leaving it at the end.
        void Settle()
        {
            if (!m_Playing) return;
            if (m_Time + (Time.time - m_StartTime) >= length) { m_Time = length; m_Playing = false; m_Finished = true; }
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        List<AnimationState> m_States = new List<AnimationState>();

        // A cloned component starts with the original's list; it takes its own copies of the states on first use.
        List<AnimationState> States
        {
            get
            {
                if (m_States.Count > 0 && !ReferenceEquals(m_States[0].owner, this))
                {
                    var own = new List<AnimationState>();
                    foreach (var s in m_States) { var c = s.Copy(); c.owner = this; own.Add(c); }
                    m_States = own;
                }
                return m_States;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in States) if (s.name == name) return s;
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (var s in States) if (s.enabled) return true;
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) throw new ArgumentNullException(nameof(clip));
            var state = this[newName];
            if (state == null) { state = new AnimationState(); state.name = newName; state.owner = this; States.Add(state); }
            state.length = clip.length;
            if (this.clip == null) this.clip = clip;
        }

        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in States) if (s != state) s.Stop();
            state.Play();
            return true;
        }
    }
}
