// Plain stand-in for the rest of the game engine's API that the scripts call: input, camera and
// raycast, application and levels, PlayerPrefs, logging, maths and value types, GUI (no renderer)
// and the Android bridge (no Java here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Host.up.Contains(key); }
        public static int touchCount { get { return Host.touches.Length; } }
        public static Touch[] touches { get { return Host.touches; } }
    }

    /// <summary>What OnGUI sees: the key pressed this frame, if any.</summary>
    public sealed class Event
    {
        public static Event current { get; internal set; }
        public bool isKey { get; private set; }
        public KeyCode keyCode { get; private set; }

        internal Event(bool isKey, KeyCode keyCode) { this.isKey = isKey; this.keyCode = keyCode; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that only Host can change, unlike Unity, which reports the real screen or
        /// window size.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Application
    {
        public static int loadedLevel { get { return Host.loadedLevel; } }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index) { Host.pendingLevel = index; }

        public static void LoadLevel(string name)
        {
            if (Host.IndexOf(name) < 0)
                Debug.Log("Level '" + name + "' is not in the build");
            else
                LoadLevel(Host.IndexOf(name));
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.Quitting = true;
        }
    }

    public sealed class Camera : Component
    {
        /// <summary>The active camera on an object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null)
                        return g.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>
        /// No projection happens here: the screen point is used directly as the ray's origin,
        /// unlike Unity, which casts from the camera through that point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }
    }

    /// <summary>A ray into the screen at its origin's point.</summary>
    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public sealed class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>Hits the nearest front face of an active box whose outline holds the ray's point.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (GameObject g in Host.objects)
            {
                BoxCollider box = g.GetComponent<BoxCollider>();
                if (box == null || !g.activeInHierarchy)
                    continue;
                Vector3 p = Host.WorldPosition(g.transform);
                if (Math.Abs(ray.origin.x - p.x) > box.size.x / 2 || Math.Abs(ray.origin.y - p.y) > box.size.y / 2)
                    continue;
                if (p.z - box.size.z / 2 < nearest)
                {
                    nearest = p.z - box.size.z / 2;
                    hitInfo.transform = g.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    /// <summary>Kept in a plain text file in the working folder, read at first use and written on each change.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, float> values;

        static Dictionary<string, float> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, float>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                            values[line.Substring(0, line.LastIndexOf('='))] = float.Parse(line.Substring(line.LastIndexOf('=') + 1), CultureInfo.InvariantCulture);
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static float GetFloat(string key)
        {
            float value;
            return Values.TryGetValue(key, out value) ? value : 0f;
        }

        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }

        public static void DeleteKey(string key) { Values.Remove(key); Save(); }

        public static void DeleteAll() { Values.Clear(); Save(); }

        internal static void Forget() { values = null; }

        static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
                lines.Add(pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture));
            File.WriteAllLines(file, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class GUI
    {
        /// <summary>No renderer here: draws nothing.</summary>
        public static void Label(Rect position, string text) { }
    }

    /// <summary>No Java here: CallStatic prints the class and method it would call.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("[java] " + className + "." + methodName + " (no Java here)");
        }

        public void Dispose() { }
    }
}
