// Unity engine stand-in (not Unity): sound, animation, particles, renderers and materials. Nothing is heard or
// drawn; each records what the scripts asked of it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying;
        // Every clip started, in order: Play's clip and each one-shot.
        public readonly List<string> played = new List<string>();
        // The one-shots sounding now (with their volume scale): Stop cuts them off, as Unity's does.
        public readonly List<KeyValuePair<string, float>> sounding = new List<KeyValuePair<string, float>>();

        /// <summary>
        /// isPlaying stays true until Stop is called, while Unity's turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip == null ? "" : clip.name); }
        public void Stop() { isPlaying = false; sounding.Clear(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add(clip == null ? "" : clip.name);
            sounding.Add(new KeyValuePair<string, float>(clip == null ? "" : clip.name, volumeScale));
        }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        // The clip playing now, and every clip started or queued, in order.
        public string playing;
        public readonly List<string> played = new List<string>();

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName }; }

        public AnimationState this[string name]
        {
            get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
        }

        public bool Play() { return clip != null && Start(clip.name); }
        public bool Play(string animation) { return states.ContainsKey(animation) && Start(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        /// <summary>
        /// Queueing only records the name and playing never changes to it, unlike Unity, which
        /// starts the queued clip after the current one.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation) { played.Add(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation) { return CrossFadeQueued(animation); }

        bool Start(string animation)
        {
            playing = animation;
            played.Add(animation);
            return true;
        }

        internal void OnCloned()
        {
            var copy = new Dictionary<string, AnimationState>();
            foreach (var s in states) copy[s.Key] = new AnimationState { name = s.Key, speed = s.Value.speed };
            states = copy;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        // Particles emitted by Emit() bursts.
        public int particleCount;
        public int minEmission = 10;

        public void Emit() { particleCount += minEmission; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
    }

    public class ParticleRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; scales.TryGetValue(propertyName, out v); return v; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            if (!known.TryGetValue(name, out s)) known[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }
}
