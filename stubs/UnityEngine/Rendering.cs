// Part of the Unity stand-in: cameras, lights, renderers, materials, meshes and particles. Nothing is
// drawn; each holds the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;

        // The first enabled camera tagged "MainCamera" among the active scene objects.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        // A ray from the camera's position through a pixel of the screen (Screen.width x Screen.height),
        // with the vertical field of view.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            // The ray starts at the camera's position, where Unity starts it on the near clip
            // plane; the camera's viewport rect plays no part here.
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * tanHalf * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * tanHalf;
            return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1f)));
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // Any name gives a shader of that name (the same one each time).
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (KeyValuePair<string, Color> p in source.m_Colors) m_Colors[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector2> p in source.m_TextureOffsets) m_TextureOffsets[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // A colour never set reads as white, the usual default of a shader's colours.
        public Color GetColor(string name)
        {
            Color c;
            return m_Colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 offset;
            return m_TextureOffsets.TryGetValue(name, out offset) ? offset : Vector2.zero;
        }

        public void SetTextureOffset(string name, Vector2 value) { m_TextureOffsets[name] = value; }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        [NonSerialized] bool m_Instanced;    // this renderer's materials are its own copies

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); m_Instanced = false; }
        }

        // As in Unity, reading material(s) first gives the renderer its own copies of the shared materials.
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { SetFirst(value); m_Instanced = true; }
        }

        public Material[] materials { get { Instance(); return (Material[])m_Materials.Clone(); } }

        void SetFirst(Material value)
        {
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            m_Materials[0] = value;
        }

        void Instance()
        {
            if (m_Instanced) return;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] == null) continue;
                Material copy = new Material(m_Materials[i]);
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
            }
            m_Instanced = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class ParticleSystem : Component
    {
        [field: NonSerialized] public bool isPlaying { get; private set; }

        /// <summary>
        /// Play and Stop only flip isPlaying: no particles are emitted, and unlike Unity's calls
        /// they don't reach child particle systems.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class DynamicGI
    {
        // No global illumination is computed.
        public static void SetEmissive(Renderer renderer, Color color) { }
    }

    // A blank placeholder for a sprite the art would provide.
    public class Sprite : Object
    {
    }
}
