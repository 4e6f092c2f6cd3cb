// Stand-in for Unity's runtime services (Time, Screen, Camera, Input, Application, Debug,
// Resources, ScriptableObject, yield instructions), written from this game's callers. Not Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step unless the host sets it, unlike Unity, which measures each frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time { get; internal set; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 750;
        public static int height = 1334;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        /// <summary>
        /// Acts the same as GetMouseButtonDown, because EndFrame clears down. Unity keeps reporting
        /// true while the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && down; }
        internal static void EndFrame() { down = false; }
    }

    /// <summary>An orthographic camera: screen pixels map to world units through orthographicSize and rect.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        float HalfWidth { get { return orthographicSize * (Screen.width * rect.width) / (Screen.height * rect.height); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float vx = (p.x / Screen.width - rect.x) / rect.width;
            float vy = (p.y / Screen.height - rect.y) / rect.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (vx * 2 - 1) * HalfWidth, c.y + (vy * 2 - 1) * orthographicSize, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float vx = ((p.x - c.x) / HalfWidth + 1) / 2, vy = ((p.y - c.y) / orthographicSize + 1) / 2;
            return new Vector3((vx * rect.width + rect.x) * Screen.width, (vy * rect.height + rect.y) * Screen.height, p.z);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= HalfWidth && Math.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "standin-player");

        // Settable by the host; the folder is made when it is asked for.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>There is no renderer: writes a blank placeholder PNG under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Resources.BlankPng);
            Engine.Print("screenshot: " + path);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
    }

    public static class Resources
    {
        internal static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGBgAAAABQABpfZFQAAAAABJRU5ErkJggg==");
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>A Sprite when Resources/path.png was shipped beside the program, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any type other than Sprite gives null here, unlike Unity, which loads assets of any
            // type from Resources.
            if (typeof(T) != typeof(Sprite)) return null;
            if (!sprites.TryGetValue(path, out Sprite sprite))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
                sprite = File.Exists(file) ? new Sprite { name = Path.GetFileName(path) } : null;
                sprites[path] = sprite;
            }
            return sprite as T;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T { name = typeof(T).Name }; }
    }
}
