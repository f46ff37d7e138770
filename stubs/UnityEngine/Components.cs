// Stand-in for the engine's built-in components and assets. They keep what the scripts set and
// nothing more: no animation, audio, particles, rendering or physics simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Animator only records the last state asked for and its bools, while AudioSource and
    /// ParticleSystem only flip isPlaying.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed = 1;

        /// <summary>The last state asked for by Play or CrossFade (kept by the stand-in).</summary>
        public string lastState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { lastState = stateName; }

        public void Play(int stateNameHash) { lastState = stateNameHash.ToString(); }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { lastState = stateName; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop; Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Host.Log.Add("PlayClipAtPoint " + (clip ? clip.name : "none"));
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        Material own;

        public bool enabled = true;

        /// <summary>
        /// Creates a blank Material on first read; Unity copies the renderer's shared material.
        /// </summary>
        public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;

        /// <summary>
        /// Moves the transform at once; Unity applies it in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class CharacterController : Collider
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera of an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
            }
        }
    }
}
