// Stand-in for the Unity engine (version 4 API): renderers, materials, meshes, cameras, GUI
// elements, particles, animation (with its clips' events) and sound, holding the state the scripts
// set and read. Nothing is drawn and nothing is heard: each sound started is a log line. Not the
// game, and not the engine's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Every name yields a Shader, made and cached on its first request, unlike Unity, whose
        /// Shader.Find returns null for a shader it does not know.
        /// </summary>
        public static Shader Find(string name) => shaders.TryGetValue(name, out var s) ? s : shaders[name] = new Shader { name = name };
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] list = new Material[1];
        public Material material
        {
            // The getter hands back the stored Material itself, and creates a Diffuse one when the
            // slot is empty, unlike Unity, where reading material gives the renderer its own copy;
            // OnCopied copies only the array, so instantiated renderers share these Material
            // objects.
            get => list[0] ??= new Material(Shader.Find("Diffuse"));
            set => list[0] = value;
        }
        public Material[] materials { get => list.ToArray(); set => list = value.Length > 0 ? value.ToArray() : new Material[1]; }
        internal override void OnCopied() => list = list.ToArray();
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public Color startColor, endColor;
        public float startWidth, endWidth;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        internal override void OnCopied() { base.OnCopied(); positions = positions.ToArray(); }
    }

    public class Mesh : Object
    {
        int[][] submeshes = { new int[0] };
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles { get => submeshes.SelectMany(t => t).ToArray(); set => submeshes = new[] { value.ToArray() }; }
        public int subMeshCount
        {
            get => submeshes.Length;
            set { var old = submeshes; submeshes = new int[value][]; for (int i = 0; i < value; i++) submeshes[i] = i < old.Length ? old[i] : new int[0]; }
        }
        public int[] GetTriangles(int submesh) => submeshes[submesh].ToArray();
        public void SetTriangles(int[] triangles, int submesh) => submeshes[submesh] = triangles.ToArray();
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public float depth, fieldOfView = 60, nearClipPlane = 0.3f;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.camera).FirstOrDefault(c => c && c.enabled);

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        /// <summary>The point at depth z in front of a perspective camera, through the screen pixel.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect * p.z, (p.y / Screen.height * 2 - 1) * tan * p.z, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class GUIElement : Behaviour
    {
        /// <summary>
        /// GUIText has no override, so its HitTest is always false, unlike Unity, where a GUI
        /// element's HitTest checks the point against its screen rectangle.
        /// </summary>
        public virtual bool HitTest(Vector3 screenPosition) => false;
    }

    /// <summary>Its rectangle is its position in screen fractions times the screen size, plus pixelInset.</summary>
    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;
        public override bool HitTest(Vector3 p)
        {
            Vector3 at = transform.position;
            // The rectangle ignores transform.localScale, unlike Unity, where a GUITexture's scale
            // adds that fraction of the screen to the size from pixelInset.
            return new Rect(at.x * Screen.width + pixelInset.x, at.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(p);
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool enableEmission = true;
        public int emitted;
        /// <summary>
        /// Emit only raises the emitted count and makes no particles, unlike Unity's
        /// ParticleSystem.Emit.
        /// </summary>
        public void Emit(int count) => emitted += count;
    }

    public struct Particle
    {
        public Vector3 position;
    }

    /// <summary>Emit(n) makes n particles about the object, which the scripts read and write back.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        Particle[] list = new Particle[0];
        public Particle[] particles { get => list.ToArray(); set => list = value.ToArray(); }
        public int particleCount => list.Length;
        public void Emit(int count)
        {
            Vector3 at = transform.position, size = transform.lossyScale;
            list = list.Concat(Enumerable.Range(0, count).Select(_ => new Particle { position = at + Vector3.Scale(size, Random.insideUnitSphere) })).ToArray();
        }
        internal override void OnCopied() => list = list.ToArray();
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1, time, length;
        public int layer;
        public bool enabled;
        internal AnimationEvent[] events;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
    }

    /// <summary>
    /// Named clips with a length; a playing clip's time advances by its speed until it leaves 0..length,
    /// and each event it passes sends its message to the object.
    /// </summary>
    public class Animation : Behaviour
    {
        public bool playAutomatically;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string defaultClip;

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { name = newName, length = clip.length, events = clip.events.ToArray() };
            defaultClip ??= newName;
        }

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public bool isPlaying => states.Values.Any(s => s.enabled);

        public bool Play() => defaultClip != null && Play(defaultClip);
        public bool Play(string animation)
        {
            if (!states.TryGetValue(animation, out var state)) return false;
            foreach (var other in states.Values) if (other != state && other.layer == state.layer) other.enabled = false;
            // A clip that ran to its end starts again from the beginning.
            if (!state.enabled && (state.speed > 0 && state.time >= state.length || state.speed < 0 && state.time <= 0))
                state.time = state.speed > 0 ? 0 : state.length;
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (var s in states.Values) { s.enabled = false; s.time = 0; }
        }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (var s in states.Values.Where(s => s.enabled).ToList())
            {
                float from = s.time;
                s.time += s.speed * dt;
                bool ended = s.time > s.length || s.time < 0;
                if (ended)
                {
                    s.time = Mathf.Clamp(s.time, 0, s.length);
                    s.enabled = false;
                }
                // Each event fires once a pass: as the time moves from it or past it, or as the clip ends on it.
                foreach (var e in s.events)
                    if (s.speed > 0 ? from <= e.time && (e.time < s.time || ended) : s.speed < 0 && from >= e.time && (e.time > s.time || ended))
                        Engine.Send(gameObject, e.functionName, null, false, true);
            }
        }

        internal override void OnCopied() => states = states.ToDictionary(p => p.Key, p => new AnimationState
        { name = p.Value.name, speed = p.Value.speed, time = p.Value.time, length = p.Value.length, layer = p.Value.layer, enabled = p.Value.enabled, events = p.Value.events });
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays nothing aloud: isPlaying holds for the clip's length from Play, and each sound started is a log line.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool playOnAwake;
        float playingUntil = -1;

        public bool isPlaying => clip != null && Time.time < playingUntil;

        public void Play()
        {
            if (clip == null) return;
            // The playing time is the clip length with no regard to pitch, unlike Unity, where a
            // pitch other than 1 changes how long the clip takes to play.
            playingUntil = Time.time + clip.length;
            Engine.Write($"sound: {clip.name} (volume {volume:0.##})");
        }

        public void Stop() => playingUntil = -1;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) Engine.Write($"sound: {clip.name} (volume {volume * volumeScale:0.##})");
        }
    }
}
