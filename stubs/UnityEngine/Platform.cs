// A plain stand-in for the Unity engine, written from what the game's scripts call, not from
// Unity's sources: time, input, the screen and camera, the application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameStep = 1f / 60f;
        /// <summary>
        /// Lasts across scene loads.
        /// </summary>
        public static float timeScale = 1f;
        internal static double clock;
        internal static double unscaledClock;

        public static float deltaTime { get; private set; }

        internal static void Advance()
        {
            deltaTime = frameStep * timeScale;
            clock += deltaTime;
            unscaledClock += frameStep;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// Set by the program that hosts the scripts: one finger, and keys held for one frame.
    /// </summary>
    public static class Input
    {
        private static Touch? finger;
        private static KeyCode? key;

        public static int touchCount
        {
            get { return finger.HasValue ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            return finger.Value;
        }

        public static bool GetKey(KeyCode code)
        {
            return key == code;
        }

        public static bool GetKeyDown(KeyCode code)
        {
            return key == code;
        }

        /// <summary>
        /// A finger held at a pixel position, reported as Moved each frame; null lifts it.
        /// </summary>
        public static void SetTouch(Vector2? position)
        {
            finger = position.HasValue ? new Touch { phase = TouchPhase.Moved, position = position.Value } : (Touch?)null;
        }

        /// <summary>
        /// Down for the next frame only.
        /// </summary>
        public static void PressKey(KeyCode code)
        {
            key = code;
        }

        internal static void EndFrame()
        {
            key = null;
        }
    }

    /// <summary>
    /// A portrait phone screen.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    /// <summary>
    /// Orthographic, at the origin.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth,
                (position.y / Screen.height * 2f - 1f) * orthographicSize, position.z);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// Set by Quit; the hosting program ends on it.
        /// </summary>
        public static bool isQuitting;

        public static void Quit()
        {
            isQuitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in a plain text file of key=value lines, named by the environment variable PLAYERPREFS
    /// (playerprefs.txt when unset).
    /// </summary>
    public static class PlayerPrefs
    {
        private static string path;
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values()
        {
            string wanted = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
            if (wanted != path)
            {
                path = wanted;
                values = new Dictionary<string, int>();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] pair = line.Split('=');
                        values[pair[0]] = int.Parse(pair[1]);
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : 0;
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
