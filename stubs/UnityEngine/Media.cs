// Stand-in for the Unity engine: sound, rendering, animation, cameras and physics. Nothing is drawn or
// played: what would be heard or seen is reported to the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        public void Play() { Host.Write("sound " + (clip ? clip.name : "none") + " (" + name + ")"); }
        /// <summary>
        /// Stop does nothing here; Unity's stops the clip that is playing.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        /// <summary>
        /// volumeScale is ignored here; Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { Host.Write("sound " + (clip ? clip.name : "none") + " (" + name + ")"); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Host.Write("sound " + (clip ? clip.name : "none") + " at " + position);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        /// <summary>
        /// This returns the shared material itself; Unity's material gives the renderer its own
        /// copy on first use, so here a change reaches every renderer sharing it.
        /// </summary>
        public Material material { get { return sharedMaterial; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>The box's size, centred on the transform's position.</summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public void AddForce(Vector3 force) { velocity = velocity + force * Time.fixedDeltaTime; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera in the scene is returned here; Unity's Camera.main gives the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
    }

    public enum WrapMode { Once = 1, Loop = 2, ClampForever = 8 }

    public class AnimationState
    {
        public int layer;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        public AnimationState this[string name] { get { states.TryGetValue(name, out AnimationState s); return s; } }

        public bool Play(string animation)
        {
            if (!states.ContainsKey(animation)) return false;
            if (playing != animation) Host.Write("anim " + animation + " (" + name + ")");
            playing = animation;
            return true;
        }

        /// <summary>
        /// fadeLength is ignored and the clip starts at once; Unity blends it in over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { playing = null; }
        public void Stop(string animation) { if (playing == animation) playing = null; }

        internal override Component Clone()
        {
            Animation a = (Animation)base.Clone();
            a.states = states.ToDictionary(p => p.Key, p => new AnimationState { layer = p.Value.layer, wrapMode = p.Value.wrapMode });
            return a;
        }
    }

    public static partial class Host
    {
        /// <summary>Gives an Animation its clips, as an imported model would.</summary>
        public static void AddClips(Animation animation, params string[] clips)
        {
            foreach (string c in clips) animation.states[c] = new AnimationState();
        }
    }

    internal static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static void Step()
        {
            List<Component> scene = Host.SceneComponents().ToList();
            foreach (Rigidbody rb in scene.OfType<Rigidbody>())
            {
                if (rb.useGravity) rb.velocity = rb.velocity + gravity * Time.fixedDeltaTime;
                rb.transform.position = rb.transform.position + rb.velocity * Time.fixedDeltaTime;
            }
            List<Collider> colliders = scene.OfType<Collider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.rigidbody && !b.rigidbody) continue;
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
            {
                string message = Host.overlaps.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, b, message);
            }
            foreach ((Collider a, Collider b) in Host.overlaps.Where(p => !now.Contains(p)).ToList())
                if (a && b) Send(a, b, "OnTriggerExit");
            Host.overlaps = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return System.Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x
                && System.Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y
                && System.Math.Abs(pa.z - pb.z) * 2 < a.size.z + b.size.z;
        }

        static void Send(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (a && b) Host.Call(mb, message, b, true);
            foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (a && b) Host.Call(mb, message, a, true);
        }
    }
}
