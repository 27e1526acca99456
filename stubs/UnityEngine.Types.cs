// Stand-in for the Unity engine's value types, services and plain components: vectors, colours,
// Mathf, Random, Debug, Application, Resources, JsonUtility, input, audio sources, 2D physics parts
// (no simulation: the host sets velocities and delivers collisions), the Android bridge (prints).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Audio;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color red
        {
            get { return new Color(1, 0, 0); }
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        }

        static byte Byte(float f)
        {
            return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static int Max(params int[] values)
        {
            // An empty argument list makes LINQ Max throw InvalidOperationException here, while
            // Unity's Mathf.Max returns 0 for zero values.
            return values.Max();
        }

        public static float Atan(float f)
        {
            return (float)Math.Atan(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("Log: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum SystemLanguage
    {
        Arabic, Bulgarian, ChineseSimplified, ChineseTraditional, Czech, Dutch, English, French, German,
        Greek, Indonesian, Italian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Swedish, Turkish,
        Unknown
    }

    public static class Application
    {
        // Settings the host can point elsewhere: tests use a temporary folder and another language.
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string version = "1.4.1";

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application quit");
            Engine.quitting = true;
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum KeyCode
    {
        Space
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Finds files in a Resources folder beside the program; a text file loads as a TextAsset.</summary>
    public static class Resources
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string name)
        {
            string file = Directory.Exists(path) ? Directory.GetFiles(path, name + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = name, text = File.ReadAllText(file) };
        }

        public static T Load<T>(string name) where T : Object
        {
            return Load(name) as T;
        }
    }

    /// <summary>Writes and fills public fields, as Unity's does; no parameterless constructor is needed.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // System.Text.Json with IncludeFields writes public properties as well as public
            // fields, and it needs no [Serializable] attribute. Unity's JsonUtility writes only
            // serializable fields and skips properties.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            object obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
            foreach (JsonProperty property in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                FieldInfo field = typeof(T).GetField(property.Name);
                field?.SetValue(obj, property.Value.Deserialize(field.FieldType, options));
            }
            return (T)obj;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; set; }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool mute, isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Rigidbody2D : Component
    {
        public float rotation, angularVelocity;
        public Vector2 velocity;
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    public class WheelJoint2D : Behaviour
    {
        public JointMotor2D motor;
        public bool useMotor;
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    /// <summary>The Android bridge: calls are recorded, and starting an activity prints one line.</summary>
    public class AndroidJavaObject
    {
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            calls.Add(className + (args.Length > 0 ? "(" + string.Join(", ", args) + ")" : ""));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // The bridge object itself is cast to T, so this works only when T is
            // AndroidJavaObject or a base of it. Asking for a string or int throws
            // InvalidCastException, unlike Unity, which returns the Java method's result.
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "startActivity")
            {
                Console.WriteLine("Android: " + this);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            // No Java field is read: the result is the first recorded name joined to the field
            // name, either as that string or as a new bridge object named so. Unity returns the
            // Java static field's value.
            string name = calls[0] + "." + fieldName;
            return typeof(T) == typeof(string) ? (T)(object)name : (T)(object)new AndroidJavaObject(name);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(methodName, args);
        }

        public override string ToString()
        {
            return string.Join(" ", calls);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
