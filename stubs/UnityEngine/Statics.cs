// Stand-in for the Unity engine's static services (Time, Random, Debug, Screen, Application, SystemInfo, Input, KeyCode in UnityEngine).

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float smoothDeltaTime
        {
            // Unity smooths this value over recent frames, but this stub returns the raw
            // deltaTime.
            get { return deltaTime; }
        }

        // Game seconds since Engine.Reset.
        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // max exclusive
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max is never returned, whereas Unity's float Range
            // includes max.
            return min + (float)rng.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log("[Debug] " + message);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed value, unlike Unity, which reports the real screen size.
            get { return 480; }
        }

        public static int height
        {
            get { return 800; }
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Engine.PersistentDataPath; }
        }

        public static void OpenURL(string url)
        {
            Engine.Log("[OpenURL] " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Engine.DeviceId; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    // Set by Engine.PointerDown/PointerMove/PointerUp; the one-frame flags clear at the end of Engine.Step.
    public static class Input
    {
        internal static bool down, held, up;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        // The phone's keys are not pressed here.
        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }
    }
}
