// Stand-in for the Unity engine (not Unity's code): renderers, sprites, fonts, particles, animators and audio.
// Nothing is drawn or heard: each keeps the values the game hands it and does nothing more.
namespace UnityEngine
{
    /// <summary>
    /// Texture2D keeps only its width and height, and Sprite.Create ignores its pivot, unlike
    /// Unity, where a texture holds pixels and a sprite keeps its pivot.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField]
        private float m_Time = 5f;

        public float time { get => m_Time; set => m_Time = value; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private bool m_EmissionEnabled = true;
        private bool playing;

        public bool isPlaying => playing;
        public EmissionModule emission => new EmissionModule(this);

        public void Play() => playing = true;
        public void Stop() => playing = false;

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.m_EmissionEnabled; set => system.m_EmissionEnabled = value; }
        }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>Stand-in only: the last trigger set, as nothing is animated.</summary>
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public float length { get; private set; }

        /// <summary>
        /// Only the name and length are kept in this stub; a Unity clip also keeps its channels and
        /// frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Stand-in: a source "plays" from Play until Stop, or until its clip's length has passed unless it loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private bool m_Loop;
        private float startTime = float.NegativeInfinity;
        private bool playing;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool isPlaying => playing && (m_Loop || m_Clip != null && Time.unscaledTime - startTime < m_Clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
        }

        public void Stop() => playing = false;
    }
}
