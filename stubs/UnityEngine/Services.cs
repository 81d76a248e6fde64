// Stand-in for UnityEngine's Time, Input, Screen, Application, Cursor, SystemInfo, Debug, Gizmos and
// AndroidJavaObject/Class: plain state that the host drives (Host.Frame, Host.SetInput, Host.SetBattery),
// a console for Debug, no drawing, no Android device.
using System;
using System.IO;

namespace UnityEngine {
    public class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode {
        Escape, Home, End, PageUp, PageDown, D, P,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15 // F1..F15 in a row: src loops over them
    }

    // What Host.SetInput gave for the current frame.
    public class Input {
        internal static FrameInput cur = new FrameInput();
        public static Vector3 mousePosition => cur.mousePosition;
        public static bool GetMouseButtonDown(int button) => cur.mouseDown[button];
        public static bool GetMouseButton(int button) => cur.mouseHeld[button] || cur.mouseDown[button];
        public static bool GetMouseButtonUp(int button) => cur.mouseUp[button];
        public static Touch[] touches => cur.touches.ToArray();
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool GetKey(KeyCode key) => cur.keysHeld.Contains(key) || cur.keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => cur.keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => cur.keysUp.Contains(key);
    }

    public struct Resolution {
        public int width { get; set; }
        public int height { get; set; }
    }
    public sealed class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    // The host sets the size with SetResolution.
    public sealed class Screen {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// Mirrors the window size here; in Unity this is the display's resolution, which differs
        /// from Screen.width and height in windowed mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// Applies at once here; Unity switches resolution only when the current frame finishes, so
        /// width and height keep their old values until then.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public class Application {
        public static void Quit() => Host.QuitRequested = true;
        public static bool runInBackground { get; set; }
        // Settable in the stand-in (tests use a temp folder); PlayerPrefs keeps its file here.
        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");
    }

    public class Cursor { public static bool visible { get; set; } = true; }

    public enum BatteryStatus { Unknown, Charging, Full }
    // A desktop has no battery: -1 and Unknown until the host calls Host.SetBattery.
    public sealed class SystemInfo {
        public static BatteryStatus batteryStatus { get; internal set; } = BatteryStatus.Unknown;
        public static float batteryLevel { get; internal set; } = -1;
    }

    public class Debug {
        /// <summary>
        /// Always true here; Unity's is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Host.Write(Text(message));
        public static void LogWarning(object message) => Host.Write("Warning: " + Text(message));
        public static void LogError(object message) => Host.Write("Error: " + Text(message));
        public static void LogException(Exception exception) => LogError(exception);
        public static void Break() => Host.BreakRequested = true;
        static string Text(object m) => m?.ToString() ?? "Null";
    }

    public class Gizmos {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public class AndroidJavaObject {
        /// <summary>
        /// Empty body: nothing is invoked, unlike Unity, which calls the named Java method.
        /// </summary>
        public void Call(string methodName, params object[] args) { }
    }
    public class AndroidJavaClass : AndroidJavaObject { }
}
