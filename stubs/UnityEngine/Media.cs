// Stand-in for UnityEngine's renderer and media types, drawing and sounding nothing: Camera (orthographic,
// one world unit per screen pixel, the camera's position at the screen's centre), textures (Texture2D decodes
// PNG/JPEG with StbImageSharp; WebCamTexture gives the size it was asked for once its first frame arrives),
// Sprite, SpriteRenderer, AudioClip/AudioSource and VideoClip/VideoPlayer (playing for the clip's length in
// game time), ParticleSystem.
using System;
using System.Linq;
using StbImageSharp;

namespace UnityEngine {
    public sealed class Camera : Behaviour {
        // The first enabled camera on an active object.
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
        public Vector3 ScreenToWorldPoint(Vector3 position) { var c = transform.position; return new Vector3(c.x + position.x - Screen.width / 2f, c.y + position.y - Screen.height / 2f, c.z + position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { var c = transform.position; return new Vector3(position.x - c.x + Screen.width / 2f, position.y - c.y + Screen.height / 2f, position.z - c.z); }
    }

    public enum FilterMode { Bilinear, Trilinear }
    public class Texture : Object {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }
    public sealed class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public static class ImageConversion {
        // Decodes PNG/JPEG; the texture takes the image's size. False when the data is no image.
        public static bool LoadImage(this Texture2D tex, byte[] data) {
            try {
                var img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                tex.width = img.Width; tex.height = img.Height;
                return true;
            } catch (Exception) { return false; }
        }
    }
    // Like a camera device, it gives a 16x16 placeholder size until its first frame arrives, a frame after Play.
    public sealed class WebCamTexture : Texture {
        int playFrame = int.MaxValue;
        public WebCamTexture(int requestedWidth, int requestedHeight) { width = requestedWidth; height = requestedHeight; }
        public override int width => Time.frameCount > playFrame ? base.width : 16;
        public override int height => Time.frameCount > playFrame ? base.height : 16;
        public int requestedWidth => base.width;
        public int requestedHeight => base.height;
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 0;
        public void Play() { isPlaying = true; playFrame = Time.frameCount; }
    }

    public sealed class Sprite : Object {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public sealed class SpriteRenderer : Component {
        public Color color { get; set; } = Color.white;
    }

    // Silent clips; the host makes them with a length: AudioClip.Create("name", seconds).
    public sealed class AudioClip : Object {
        AudioClip() { }
        public float length { get; private set; }
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }
    public sealed class AudioSource : Behaviour {
        bool playing;
        float basePos, baseAt, p = 1;
        float Pos => playing ? basePos + (Time.time - baseAt) * p : basePos;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get => p; set { basePos = Pos; baseAt = Time.time; p = value; } }
        public float time { get => isPlaying ? Pos : 0; set { basePos = value; baseAt = Time.time; } }
        public bool isPlaying => playing && !(clip is null) && Pos < clip.length;
        public void Play() { playing = true; basePos = 0; baseAt = Time.time; }
        public void Stop() { playing = false; basePos = 0; }
        void OnDisable() => Stop();
    }

    // Duration in seconds, settable by the host (Unity's default is 5).
    public sealed class ParticleSystem : Component {
        public float duration { get; set; } = 5;
    }
}

namespace UnityEngine.Video {
    // The host makes clips with a length: VideoClip.Create("name", seconds).
    public sealed class VideoClip : Object {
        VideoClip() { }
        public double length { get; private set; }
        public static VideoClip Create(string name, double length) => new VideoClip { name = name, length = length };
    }
    public sealed class VideoPlayer : Behaviour {
        VideoClip c;
        bool playing;
        float at;
        public VideoClip clip { get => c; set { if (!ReferenceEquals(value, c)) playing = false; c = value; } }
        public bool isPlaying => playing && !(c is null) && Time.time - at < c.length;
        public void Play() { if (!isPlaying) at = Time.time; playing = true; }
        public void Stop() => playing = false;
        void OnDisable() => Stop();
    }
}
