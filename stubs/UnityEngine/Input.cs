// Stand-ins for Unity's Input, GUI, Screen, QualitySettings and Camera. What the player does comes
// from the start (Press, Click): it holds for the next frame only, as a real key or click would.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only BackQuote exists here; Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { BackQuote }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static void Press(KeyCode key) => keysDown.Add(key);

        public static void Click(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            mouseDown = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }
    }

    public static class GUI
    {
        static readonly List<string> drawing = new List<string>();
        static string clicked;

        // The labels of the buttons drawn in the last frame.
        public static IReadOnlyList<string> buttons { get; private set; } = new List<string>();

        /// <summary>
        /// The rect is ignored here: a button reports a click when Click named its label, not from
        /// the mouse as in Unity.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            drawing.Add(text);
            return text == clicked;
        }

        public static void Click(string text) => clicked = text;

        internal static void EndFrame()
        {
            buttons = drawing.ToArray();
            drawing.Clear();
            clicked = null;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 },
        };
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    // An orthographic camera looking along +z; orthographicSize is half the view's height.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Ray ScreenPointToRay(Vector3 screenPoint) => new Ray
        {
            origin = transform.position + new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0) * unitsPerPixel,
            direction = transform.forward
        };

        /// <summary>
        /// Camera rotation is ignored here, unlike in Unity: offsets use world x and y.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 worldPoint)
        {
            var offset = worldPoint - transform.position;
            return new Vector3(offset.x / unitsPerPixel + Screen.width / 2f, offset.y / unitsPerPixel + Screen.height / 2f, offset.z);
        }
    }
}
