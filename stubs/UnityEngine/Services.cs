// Stand-in for Unity's engine services (Time, Input, Screen, Camera, 2D physics point queries,
// PlayerPrefs, Application, Debug, Gizmos): plain state that Host and the host program set. It draws
// nothing; PlayerPrefs is kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        // Real time, not slowed or stopped by timeScale.
        public static float unscaledDeltaTime, unscaledTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, Space, X }

    public static class Input
    {
        internal static bool mouseDown, mouseHeld, mouseUp;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    // An orthographic camera: orthographicSize is half the view's height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g != null ? g.GetComponent<Camera>() : null; }
        }

        private float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) / UnitsPerPixel, Screen.height / 2f + (p.y - c.y) / UnitsPerPixel, p.z - c.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Contains(Vector2 p);
    }

    // Points are in local space and scale with the object's world scale.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override bool Contains(Vector2 p)
        {
            Vector2[] w = points.Select(q => (Vector2)(transform.position + Vector3.Scale(transform.lossyScale, q))).ToArray();
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
                if ((w[i].y > p.y) != (w[j].y > p.y) && p.x < (w[j].x - w[i].x) * (p.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public static class Physics2D
    {
        // The enabled colliders of active objects that hold the point, in the order they were made.
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Host.components.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy && c.Contains(point)).ToArray();
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
    }

    public static class Application
    {
        private static string path, made;

        // A folder in the working directory unless the host names another; it is made when first asked for.
        public static string persistentDataPath
        {
            get
            {
                string p = path ?? Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
                if (p != made) { Directory.CreateDirectory(p); made = p; }
                return p;
            }
            set { path = value; }
        }
    }

    // Integers kept as "key=value" lines in a file, written at every change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, int> Values()
        {
            if (loadedFrom == FilePath) return values;
            loadedFrom = FilePath;
            values = new Dictionary<string, int>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                    values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
            return values;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Values().TryGetValue(key, out v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
