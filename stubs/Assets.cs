// Stand-in of the engine (not the engine itself): textures, sprites, materials, sound, file
// loading and plain physics components, with the members the game's scripts call.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG header; anything else keeps the texture as it is.</summary>
        internal bool Load(byte[] data)
        {
            // Unity's LoadImage decodes the pixels of PNG and JPG data; this stub only reads width
            // and height from a PNG header and returns false for anything else, leaving the size
            // unchanged.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) { return tex.Load(data); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here, unlike in Unity, and the sprite takes the
            // texture's name.
            return new Sprite { texture = texture, objectName = texture.name };
        }
    }

    public static class Resources
    {
        /// <summary>Loads Assets/Resources/PATH.png as a Texture2D or a Sprite; null where there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine("Assets", "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            var tex = new Texture2D(2, 2) { objectName = Path.GetFileName(path) };
            tex.LoadImage(File.ReadAllBytes(file));
            if (typeof(T) == typeof(Sprite)) return Sprite.Create(tex, new Rect(new Vector2(0, 0), new Vector2(tex.width, tex.height)), new Vector2(0.5f, 0.5f)) as T;
            return tex as T;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioClip : Object
    {
        internal AudioClip(string name) { objectName = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying, which never turns false again; Unity plays the clip and clears
        /// isPlaying when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    /// <summary>Loads a file:// URL at once; error is set when the file is missing.</summary>
    public class WWW
    {
        readonly string path;
        public string error { get; private set; }

        public WWW(string url)
        {
            path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (Path.DirectorySeparatorChar == '/') path = "/" + path.TrimStart('/');
            if (!File.Exists(path)) error = "Cannot open file " + path;
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return error == null ? new AudioClip(Path.GetFileNameWithoutExtension(path)) : null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
