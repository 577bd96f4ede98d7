// Stand-in for the Unity engine's media: Texture2D (real JPEG encoding), Sprite, ScreenCapture, audio, Animation, ParticleSystem, SpriteRenderer.
using System;
using System.IO;
using BitMiracle.LibJpeg;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        // Rows are stored bottom-up as in Unity; JPEG rows go top-down.
        public byte[] EncodeToJPG(int quality = 75)
        {
            SampleRow[] rows = new SampleRow[height];
            for (int y = 0; y < height; y++)
            {
                byte[] row = new byte[width * 3];
                int src = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[src + x];
                    row[x * 3] = c.r;
                    row[x * 3 + 1] = c.g;
                    row[x * 3 + 2] = c.b;
                }
                rows[y] = new SampleRow(row, width, 8, 3);
            }
            using (JpegImage image = new JpegImage(rows, Colorspace.RGB))
            using (MemoryStream ms = new MemoryStream())
            {
                image.WriteJpeg(ms, new CompressionParameters { Quality = Mathf.Clamp(quality, 1, 100) });
                return ms.ToArray();
            }
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
        }
    }

    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture(int superSize = 1)
        {
            // Ignores superSize and returns a new Screen.width by Screen.height texture whose
            // pixels are all the default Color32 (zero in every channel). Unity fills the texture
            // with the rendered screen, enlarged by superSize.
            return new Texture2D(Screen.width, Screen.height) { name = "Screenshot" };
        }
    }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The stream argument is ignored and no sample data is held, only the counts that
            // length is derived from. For example, 44100 samples at 22050 Hz give a length of 2
            // seconds.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    // Plays for the clip's length on unscaled time; a looping source plays until stopped.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        double endsAt = -1;

        public bool isPlaying => endsAt >= 0 && (loop || Time.Unscaled < endsAt);

        /// <summary>
        /// Only records when playback should end; no sound is produced and volume has no effect,
        /// unlike Unity's AudioSource.
        /// </summary>
        public void Play()
        {
            if (clip == null) return;
            endsAt = Time.Unscaled + clip.length;
        }
        public void Stop() => endsAt = -1;

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() => Stop();
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    // Plays its clip for the clip's length on scaled time (a Loop clip until stopped).
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        double endsAt = -1;

        public bool isPlaying => endsAt >= 0 && clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong || Time.Scaled < endsAt);

        public bool Play()
        {
            if (clip == null) return false;
            endsAt = Time.Scaled + clip.length;
            return true;
        }
        /// <summary>
        /// The state name is ignored and the one clip is played, unlike Unity, which plays the
        /// named state and returns false when no state has that name.
        /// </summary>
        public bool Play(string animation) => Play();
        public void Stop() => endsAt = -1;

        void OnEnable()
        {
            if (playAutomatically) Play();
        }

        void OnDisable() => Stop();
    }

    // Plays for main.duration seconds of scaled time, or until stopped when main.loop is set.
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 1f;
        [SerializeField] bool m_Loop;
        double endsAt = -1;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) => this.ps = ps;
            public float duration { get { return ps.m_Duration; } set { ps.m_Duration = value; } }
            public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => endsAt >= 0 && (m_Loop || Time.Scaled < endsAt);

        public void Play(bool withChildren = true)
        {
            endsAt = Time.Scaled + m_Duration;
            if (withChildren) ForChildren(p => p.Play(false));
        }
        public void Stop(bool withChildren = true)
        {
            endsAt = -1;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        void ForChildren(Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (p != this) action(p);
            }
        }

        void OnDisable() => endsAt = -1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
