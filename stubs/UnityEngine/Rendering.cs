// Stand-in for Unity's rendering, animation and audio components. Nothing is drawn or heard:
// renderers hold what they are given, the Animator records triggers and sends the animation
// events that the host attaches, and the speaker prints one line a sound. Not Unity's own code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }
    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool seen;

        // OnBecameInvisible goes to an object's scripts once it leaves the main camera's view.
        internal static void CheckVisibility(IEnumerable<GameObject> active)
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (GameObject go in active.ToList())
            {
                Renderer r = go.GetComponent<Renderer>();
                if (r == null) continue;
                bool visible = cam.Sees(go.transform.position);
                if (r.seen && !visible) Engine.SendMessage(go, "OnBecameInvisible", null);
                r.seen = visible;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public enum TextAnchor { MiddleCenter = 4 }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        /// <summary>An animation event: after delay seconds the method is sent to the object's scripts.</summary>
        public class Event { public string key, method; public float delay; public object arg; }

        public readonly List<string> triggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<Event> events = new List<Event>();

        /// <summary>For the host: the clip that a trigger (or a bool set true) starts ends in this event.</summary>
        public void AddEvent(string key, string method, float delay, object arg = null)
        {
            events.Add(new Event { key = key, method = method, delay = delay, arg = arg });
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Fire(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) Fire(name);
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }

        void Fire(string key)
        {
            foreach (Event ev in events)
                if (ev.key == key) Engine.Schedule(this, ev);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;

        // Placeholder clips have no length: only a looping source goes on playing.
        public bool isPlaying { get { return playing && loop; } }

        public void Play()
        {
            playing = true;
            Speak(clip, loop ? " (loop)" : "");
        }

        public void Stop()
        {
            if (playing && loop) Engine.Print("sound stopped: " + clip?.name);
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot) { Speak(oneShot, ""); }

        void Speak(AudioClip c, string how)
        {
            Engine.Print("sound: " + (c == null ? "(none)" : c.name) + how + (volume < 1f ? " at volume " + volume.ToString("0.##") : ""));
        }
    }
}
