// Stand-in for the Unity engine (not rebuilt): assets (TextAsset, Sprite, Texture2D, Font, Material, AudioClip, AnimationClip), audio and animation components, Resources, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text = "";

        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        // A valid 1x1 transparent PNG.
        static readonly byte[] s_BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        byte[] m_Data;

        internal Texture2D() { width = 2; height = 2; }
        /// <summary>
        /// The format and mip chain are ignored and no pixels are kept, unlike Unity, which
        /// allocates a texture of that format and size.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Keeps the bytes; a PNG gives its size from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, which decodes PNG or JPG pixels and returns false for data it cannot
            // decode, this stub returns true for any non-empty bytes and takes a new size only
            // from a PNG header; any other bytes leave width and height as they were.
            if (data == null || data.Length == 0) return false;
            m_Data = data;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }

        /// <summary>
        /// Gives back the loaded bytes unchanged, or a blank PNG when none were loaded, where Unity
        /// encodes the texture's current pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return (byte[])(m_Data ?? s_BlankPng).Clone(); }
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
    }

    public class Sprite : Object
    {
        Texture2D m_Texture;

        public Sprite() { }

        public Texture2D texture { get { return m_Texture; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { m_Texture = texture, name = texture is null ? "" : texture.name };
        }
    }

    public class Font : Object
    {
        public Font() { }
    }

    public class Material : Object
    {
        internal Material() { }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
    }

    public class AnimationClip : Object
    {
        public AnimationClip() { }
        /// <summary>
        /// Always 0 here, unlike Unity, which gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false once the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        internal AnimatorStateInfo(string name) { m_Name = name; }
        public bool IsName(string name) { return name == m_Name; }
    }

    public class Animator : Behaviour
    {
        string m_State = "";
        // The controller's states as the host lays them out (EngineHost.SetAnimatorStates): the first plays when the
        // animator comes on, and a state whose clip ends goes on to the next (a stand-in clip ends after a frame).
        internal string[] m_States = new string[0];
        int m_Since;
        bool m_Playing;

        public void CrossFade(string stateName, float transitionDuration) { m_State = stateName ?? ""; m_Since = Engine.FrameCount; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            int at = Array.IndexOf(m_States, m_State);
            return new AnimatorStateInfo(at < 0 ? m_State : m_States[Math.Min(m_States.Length - 1, at + Engine.FrameCount - m_Since)]);
        }
        internal void UpdatePlaying()
        {
            bool on = m_Enabled && m_GameObject is not null && m_GameObject.IsLive;
            if (on && !m_Playing && m_States.Length > 0) CrossFade(m_States[0], 0f);
            m_Playing = on;
        }
        public void SetLayerWeight(int layerIndex, float weight) { }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        /// <summary>
        /// Returns true even without a clip and plays nothing.
        /// </summary>
        public bool Play() { return true; }
    }

    public sealed class Resources
    {
        /// <summary>The host's factory first (its answer becomes a prefab asset), then a shipped text file for a
        /// TextAsset, else a blank placeholder of the type (null for a TextAsset with no file).</summary>
        public static T Load<T>(string path) where T : Object
        {
            Func<string, Type, Object> factory = EngineHost.ResourceFactory;
            Object made = factory == null ? null : factory(path, typeof(T));
            if (made is T found)
            {
                if (found is GameObject go) Engine.MakeAsset(go);
                else if (found is Component c && c.m_GameObject is not null) Engine.MakeAsset(c.m_GameObject);
                return found;
            }
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file == null) return null;
                return (T)(Object)ReadText(file);
            }
            return (T)Engine.CreateBlankAsset(typeof(T), name);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Only TextAssets are found here; any other type gives an empty array, where Unity
            // loads assets of that type.
            if (typeof(T) != typeof(TextAsset)) return new T[0];
            string dir = Path.Combine(ResourcesRoot(), path ?? "");
            if (!Directory.Exists(dir)) return new T[0];
            var files = new List<string>(Directory.GetFiles(dir));
            files.RemoveAll(f => f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase));
            files.Sort(StringComparer.Ordinal);
            var result = new T[files.Count];
            for (int i = 0; i < files.Count; i++) result[i] = (T)(Object)ReadText(files[i]);
            return result;
        }

        public static void UnloadAsset(Object assetToUnload) { }

        static string ResourcesRoot() { return EngineHost.ResourcesPath ?? ""; }

        static string FindFile(string path)
        {
            string full = Path.Combine(ResourcesRoot(), path);
            string dir = Path.GetDirectoryName(full);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) return null;
            var files = new List<string>(Directory.GetFiles(dir, Path.GetFileName(full) + ".*"));
            files.RemoveAll(f => f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase));
            files.Sort(StringComparer.Ordinal);
            return files.Count > 0 ? files[0] : null;
        }

        static TextAsset ReadText(string file)
        {
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
    }

    public enum LoadSceneMode { Single }

    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }

        /// <summary>Done at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Engine.PendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { m_Scene = sceneName };
            Engine.AsyncOps.Add(op);
            return op;
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
            {
                try { handler(scene, mode); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }

    }
}
