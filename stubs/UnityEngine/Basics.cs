// Stand-in for the engine's static services: time, input, the application, prefs, resources,
// physics queries, random numbers and the debug log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's static services; Time and Input change only as Engine.Frame and Host
    /// move them.
    /// </summary>
    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed and read-only here; Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale = 1;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void OpenURL(string url)
        {
            Host.Log.Add("OpenURL " + url);
        }

        public static void Quit()
        {
            Host.Log.Add("Quit");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1080 here; Unity reports the real screen width.
        /// </summary>
        public static int width { get { return 1080; } }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>An in-memory store of ints and strings.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteKey(string key) { values.Remove(key); }

        public static void DeleteAll() { values.Clear(); }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        /// <summary>A blank placeholder asset named after the path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Gives a blank asset for any path; Unity returns null when nothing is there.
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public static class Physics
    {
        /// <summary>The enabled colliders of active objects whose position lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            // Tests object positions against the radius, not collider shapes as Unity does.
            return Engine.objects
                .Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0 && (o.transform.position - position).magnitude <= radius)
                .SelectMany(o => o.components.OfType<Collider>().Where(c => c.enabled)).ToArray();
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }
}
