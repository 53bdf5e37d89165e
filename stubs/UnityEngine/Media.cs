// Stand-in for the Unity engine: camera, animator, sound and rendering, kept plain: no device
// draws or plays anything; the components keep their state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    public partial class Animator : Behaviour
    {
        internal class AnimationEvent { public string boolName, method; public float time; public bool fired; }
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, float> playing = new Dictionary<string, float>();
        public float speed = 1f;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (!value) { playing.Remove(name); foreach (var e in events.Where(e => e.boolName == name)) e.fired = false; }
            else if (!playing.ContainsKey(name)) playing[name] = 0f;
        }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        /// <summary>
        /// A trigger stays set here until something sets it otherwise, while Unity resets a trigger
        /// once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        /// <summary>Clip events of the bool-driven states (Engine.AddAnimationEvent) fire at their time.</summary>
        internal override void EngineUpdate()
        {
            foreach (var name in playing.Keys.ToArray())
            {
                if (!playing.ContainsKey(name)) continue;
                float t = playing[name] += Time.deltaTime * speed;
                foreach (var e in events.ToArray())
                    if (e.boolName == name && !e.fired && e.time <= t && GetBool(name))
                    {
                        e.fired = true;
                        gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
                    }
            }
        }
    }

    public partial class AudioClip : Object
    {
        public float length { get; set; }
    }

    public partial class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool mute;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip started, for a look at what would sound.</summary>
        public AudioClip lastPlayed { get; private set; }
        /// <summary>
        /// isPlaying is set here and nothing in this stub clears it, while in Unity it turns false
        /// once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { lastPlayed = oneShot; }
        /// <summary>Plays the clip on a new "One shot audio" object there, removed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }
    }

    public partial class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>Any non-empty name gives a shader.</summary>
        public static Shader Find(string name) { return string.IsNullOrEmpty(name) ? null : new Shader { name = name }; }
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public partial class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; name = shader.name; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out var v) ? v : 0f; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        /// <summary>The renderer's own material, made on first use.</summary>
        public Material material
        {
            // Here a new material on the Standard shader is made, while Unity's first access
            // copies the renderer's shared material.
            get { return m_Material ?? (m_Material = new Material(Shader.Find("Standard"))); }
            set { m_Material = value; }
        }
    }
    public partial class MeshRenderer : Renderer { }

    public partial class Sprite : Object { }
}
