// Stand-in for Unity's engine (UnityEngine), not Unity itself: log, application, time, screen,
// input, coroutine instructions and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Every level writes one line to standard output and ignores the context.
        /// </summary>
        public static void Log(object message, Object context = null) => Console.Out.WriteLine(message);

        public static void LogWarning(object message, Object context = null) => Console.Out.WriteLine("Warning: " + message);

        public static void LogError(object message, Object context = null) => Console.Out.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>Set by the host or a test; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "Game");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath has no setter.
            set => dataPath = value;
        }

        /// <summary>
        /// Fixed at LinuxPlayer, where Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes, where Unity reports the real display.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static Rect safeArea = new Rect(0f, 0f, 1920f, 1080f);
    }

    public enum KeyCode
    {
        None,
        A,
        D,
        R,
        LeftArrow,
        RightArrow,
        LeftShift
    }

    public enum TouchPhase
    {
        Moved
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        /// <summary>The keys held down, set by the host.</summary>
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>Writes and reads the public and [SerializeField] fields, as Unity's serializer does.</summary>
    public static class JsonUtility
    {
        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
                => type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        /// <summary>
        /// Dictionaries and nested classes without [Serializable] are written here too, where
        /// Unity's JsonUtility leaves them out.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
            => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }
}
