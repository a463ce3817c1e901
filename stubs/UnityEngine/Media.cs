// Stand-in for the Unity engine: sprites, animators, sound and UI, kept as state; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds { get; internal set; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    // Holds the parameters; the events that the host ties to a parameter (Host.OnAnimation) stand for the clips.
    public class Animator : Behaviour
    {
        internal Dictionary<string, int> ints = new Dictionary<string, int>();
        internal List<(string parameter, int? value, float time, string function)> events = new List<(string, int?, float, string)>();

        public int GetInteger(string name) => ints.TryGetValue(name, out int value) ? value : 0;

        public void SetInteger(string name, int value)
        {
            if (GetInteger(name) != value)
            {
                ints[name] = value;
                Play(name, value);
            }
        }

        public void SetTrigger(string name) => Play(name, null);

        void Play(string parameter, int? value)
        {
            foreach (var e in events)
            {
                if (e.parameter == parameter && e.value == value)
                {
                    Host.Schedule(this, e.time, e.function);
                }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }

        // Sizes the image to its sprite; there is no layout in the stand-in, so nothing to size.
        public void SetNativeSize()
        {
        }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}
