// Stand-in of the engine (not the engine itself): scene loading and video, with the members the
// game's scripts call. It knows no scenes: the host builds each one in sceneLoaded.
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { EngineLoop.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return active; }

        internal static void Loaded(string sceneName)
        {
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset() { active = new Scene(); sceneLoaded = null; }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public class VideoClip : Object
    {
        public ulong frameCount { get; private set; }
        public VideoClip(string name, ulong frameCount) { objectName = name; this.frameCount = frameCount; }
    }

    /// <summary>
    /// Decodes nothing: a url that names an existing file plays for UrlFrames frames, one a host
    /// frame, and one that names no file does not play.
    /// </summary>
    public class VideoPlayer : MonoBehaviour
    {
        public const ulong UrlFrames = 100;
        VideoClip videoClip;
        string videoUrl = string.Empty;
        public VideoSource source;
        public VideoAudioOutputMode audioOutputMode;
        public ushort controlledAudioTrackCount;
        public long frame { get; private set; } = -1;
        public ulong frameCount { get; private set; }
        public bool isPlaying { get; private set; }

        public VideoClip clip { get { return videoClip; } set { videoClip = value; source = VideoSource.VideoClip; } }
        public string url { get { return videoUrl; } set { videoUrl = value; source = VideoSource.Url; } }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource audio) { }

        public void Play()
        {
            frameCount = source == VideoSource.Url ? (File.Exists(videoUrl) ? UrlFrames : 0) : (videoClip == null ? 0 : videoClip.frameCount);
            if (frameCount == 0) return;
            frame = 0;
            isPlaying = true;
        }

        void Update()
        {
            if (!isPlaying) return;
            // As in the engine, frame is an index: the last one is frameCount - 1.
            frame++;
            if (frame >= (long)frameCount - 1) isPlaying = false;
        }
    }
}
