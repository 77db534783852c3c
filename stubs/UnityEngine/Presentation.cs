// Stand-in for Unity's engine: audio, animation, particles and rendering. They draw and play
// nothing; they keep the values the code reads back and return real objects where it dereferences.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each read makes a new MainModule whose startSize and simulationSpeed setters store nothing,
    /// so writes through main are lost in this stub, while in Unity the module writes straight
    /// through to its particle system.
    /// </summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }
        public void Play() { }
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void CrossFade(string stateName, float transitionDuration) { }
        public void CrossFade(string stateName, float transitionDuration, int layer) { }
        public void SetLayerWeight(int layerIndex, float weight) { }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationCurve
    {
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(); }
    }

    public class AnimationClip : Object
    {
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(); }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
        }

        public struct MainModule
        {
            public MinMaxCurve startSize { set { } }
            public float simulationSpeed { set { } }
        }

        public bool loop { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startRotation { get; set; }
        public int maxParticles { get; set; } = 1000;
        /// <summary>
        /// Setting startSize or simulationSpeed through this property has no effect here, unlike
        /// Unity, where the returned module changes the system it came from.
        /// </summary>
        public MainModule main { get { return new MainModule(); } }
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
    }

    public class ParticleCollisionEvent
    {
        public Vector3 intersection { get; set; }
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetSafeCollisionEventSize(this ParticleSystem ps) { return 0; }
        /// <summary>
        /// Both report zero, so collision handling never finds an event in this stub; Unity returns
        /// the number of collision events it filled in.
        /// </summary>
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
    }

    public class EllipsoidParticleEmitter : ParticleEmitter { }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null when no shader of that name
        /// exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalFloat(string name, float value) { }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        /// <summary>
        /// The name is ignored and SetColor stores nothing, so GetColor always gives the color
        /// property; Unity reads and writes the named shader property.
        /// </summary>
        public Color GetColor(string name) { return color; }
        public void SetColor(string name, Color value) { }
        public void SetTexture(string name, Texture value) { }
        public void SetTextureOffset(string name, Vector2 value) { }
    }

    public class Renderer : Component
    {
        Material m_material;
        Material[] m_materials;

        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }

        public Material[] materials
        {
            get { return m_materials ?? (m_materials = new[] { material }); }
            set { m_materials = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount { get { return vertices.Length; } }
        public void RecalculateNormals() { }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh sharedMesh { get { return mesh; } set { m_mesh = value; } }
        public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier { get; set; } = 1f;
    }
}
