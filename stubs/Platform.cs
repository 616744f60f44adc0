// Stand-in for Unity's platform layer as the scripts use it: PlayerPrefs (kept in a file), Application,
// Screen, Camera, Input, Event, Resources, WWW, textures, sprites, renderers, audio, 2D collider.
// No renderer, no device: values the host sets or computes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// A fixed folder under the user's home, unlike Unity, where the platform picks a folder
        /// for each application.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ww1914");
        public static string dataPath = AppContext.BaseDirectory;
        public static bool quitRequested;

        // The system's language, from the process's UI culture (LANG).
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name.StartsWith("zh"))
                {
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                if (c.Equals(CultureInfo.InvariantCulture))
                {
                    return SystemLanguage.English;
                }
                foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
                {
                    if (l.ToString() == c.TwoLetterISOLanguageName || l.ToString() == c.Parent.EnglishName || l.ToString() == c.EnglishName)
                    {
                        return l;
                    }
                }
                return SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            // Only raises a flag for the host to read; Unity's Quit shuts the player down.
            quitRequested = true;
        }

        // No browser here: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL " + url);
        }
    }

    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static void Load()
        {
            if (loadedFrom == FilePath)
            {
                return;
            }
            loadedFrom = FilePath;
            values.Clear();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values)
            {
                lines.Add(kv.Key + "=" + kv.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            values[key] = value.ToString(CultureInfo.InvariantCulture);
            // Every SetInt rewrites the whole file at once, whereas Unity holds changes until
            // PlayerPrefs.Save or quit.
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            return values.TryGetValue(key, out string v) ? v : defaultValue;
        }

    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that the host may overwrite; in Unity they come from the real window or
        /// display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    // Orthographic, size 5, centred on the world origin: 72 pixels a world unit on a 720-pixel screen.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        static Camera mainCamera;

        public static Camera main
        {
            // Creates a camera the first time it is read, so it never gives null, unlike Unity,
            // which returns null when no camera is tagged as the main one.
            get { return mainCamera ?? (mainCamera = new Camera()); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = Screen.height / (2f * orthographicSize);
            return new Vector3((p.x - Screen.width / 2f) / unit, (p.y - Screen.height / 2f) / unit, 0);
        }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static int touchCount;
        public static Touch[] touches = new Touch[0];

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public class Event
    {
        public static Event current;
        public bool isMouse;
        public int clickCount;
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Finds only objects the host has put into the registered dictionary, not assets from
            // Resources folders as in Unity.
            return registered.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    // Reads file:// and jar:file://PATH!/ENTRY (the file ENTRY under folder PATH) at once.
    public class WWW
    {
        public readonly bool isDone = true;
        public readonly byte[] bytes;

        public WWW(string url)
        {
            string path = url;
            if (path.StartsWith("jar:"))
            {
                path = path.Substring(4).Replace("!/", "/");
            }
            if (path.StartsWith("file://"))
            {
                path = path.Substring(7);
            }
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[Wrap(y, height) * width + Wrap(x, width)] = color;
        }

        // Repeat wrap mode, Unity's default.
        public Color GetPixel(int x, int y)
        {
            return pixels[Wrap(y, height) * width + Wrap(x, width)];
        }

        static int Wrap(int v, int n)
        {
            return ((v % n) + n) % n;
        }
    }

    // A blank placeholder with a name: there is no art here.
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        bool playing;

        public bool isPlaying
        {
            // Stays true after Play until Stop, since no clip ever ends here; in Unity it turns
            // false when the clip finishes.
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        // Point in polygon, in world space.
        public bool OverlapPoint(Vector2 point)
        {
            // Applies only position and scale, not rotation or collider offset as Unity does.
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                float xi = p.x + points[i].x * s.x, yi = p.y + points[i].y * s.y;
                float xj = p.x + points[j].x * s.x, yj = p.y + points[j].y * s.y;
                if ((yi > point.y) != (yj > point.y) && point.x < (xj - xi) * (point.y - yi) / (yj - yi) + xi)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
