// Stand-in for the Unity engine (UnityEngine): the value types, statics and plain components that
// the scripts use. Audio prints the clip it plays, the screen is a phone's, the camera maps pixels to
// world units at the canvas scale of 1/100.
using System;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            Quaternion q = new Quaternion();
            q.eulerAngles = euler;
            return q;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }
    }

    public struct Rect
    {
        public float width;
        public float height;

        /// <summary>
        /// The x and y arguments are dropped, so this Rect keeps only its size. Unity's Rect also
        /// stores its position.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
        }
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Log10(float f)
        {
            return (float)Math.Log10(f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Max(0f, Math.Min(1f, t));
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// The maximum is exclusive; an empty range gives min.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>
        /// Uses NextDouble, so the maximum is never returned. Unity documents the float overload of
        /// Random.Range as including its maximum.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android,
        WindowsPlayer,
        WindowsEditor,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        Unknown
    }

    public static class Application
    {
        public static string version = "1.0";

        /// <summary>
        /// Always LinuxPlayer, whatever machine runs the code. Unity reports the platform the
        /// player is actually running on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// PERSISTENT_DATA_PATH points it elsewhere, as the tests do.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WordPuzzle") : path;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                return culture == "zh-CN" || culture.StartsWith("zh-Hans") ? SystemLanguage.ChineseSimplified : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        /// <summary>
        /// No renderer here: prints the file name and writes no file.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            Console.WriteLine("screenshot " + filename);
        }

        public static void LoadLevel(string name)
        {
            Engine.Load(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.Load(name);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A plain field that the code can set, starting at a fixed phone width. In Unity,
        /// Screen.width is read-only and reports the real resolution.
        /// </summary>
        public static int width = 1080;
        public static bool fullScreen = true;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host while a finger is down.
        /// </summary>
        public static Touch? touch;

        public static int touchCount
        {
            get { return touch.HasValue ? 1 : 0; }
        }

        /// <summary>
        /// The index is ignored and the single held touch is returned. Unity returns the touch at
        /// that index and throws when none is down.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return touch.Value;
        }
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera = new Camera();

        public static Camera main
        {
            get { return mainCamera; }
        }

        /// <summary>
        /// Divides x and y by 100 and ignores the camera's position and projection. Unity maps the
        /// point through the camera, so moving the camera shifts the result.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x / 100f, position.y / 100f, position.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool ignoreListenerVolume;

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled)
                Console.WriteLine("sound " + clip.name);
        }
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class SpriteRenderer : Behaviour
    {
        Material ownMaterial;

        /// <summary>
        /// Each renderer gets its own material on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (ownMaterial == null)
                    ownMaterial = new Material();
                return ownMaterial;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
