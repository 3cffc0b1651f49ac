// Unity engine stand-in (not Unity): camera projection, screen, GUI and gizmo recording, log, input set by
// the host, time and level loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Perspective along +z from the camera's position.
        float HalfHeight(float depth) { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var d = position - transform.position;
            float h = HalfHeight(d.z);
            return new Vector3(0.5f + d.x / (2 * h * aspect), 0.5f + d.y / (2 * h), d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            return transform.position + new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640 by 480 here, whereas Unity reports the current size of the game window.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 480; } }
    }

    public class GUIStyle { }

    // One thing drawn by GUI in the frame's last pass: its kind, rect, text (or texture name) and alpha.
    public struct GuiDraw
    {
        public string kind, text;
        public Rect rect;
        public float alpha;
        public int depth;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        static void Record(string kind, Rect rect, string text)
        {
            Engine.GuiDrawn.Add(new GuiDraw { kind = kind, rect = rect, text = text, alpha = color.a, depth = depth });
        }

        public static void Label(Rect position, string text) { Record("Label", position, text); }
        /// <summary>
        /// The style is ignored here, whereas Unity draws the text with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
        public static void Box(Rect position, string text) { Record("Box", position, text); }
        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, image == null ? "" : image.name); }

        // True once, in the frame in which mouse button 0 goes down inside the button.
        public static bool Button(Rect position, string text)
        {
            // Unity's button reports a click when the mouse is released over it after pressing it.
            // Here a pending click inside the rect counts at once, and the first such button takes
            // it.
            Record("Button", position, text);
            var m = Input.mousePosition;
            if (!Engine.clickPending || !position.Contains(new Vector2(m.x, Screen.height - m.y))) return false;
            Engine.clickPending = false;
            return true;
        }
    }

    // One shape drawn by Gizmos this frame.
    public struct GizmoShape
    {
        public string kind;
        public Vector3 a, b;
        public Color color;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        static void Record(string kind, Vector3 a, Vector3 b) { Engine.GizmosDrawn.Add(new GizmoShape { kind = kind, a = a, b = b, color = color }); }

        public static void DrawLine(Vector3 from, Vector3 to) { Record("Line", from, to); }
        public static void DrawCube(Vector3 center, Vector3 size) { Record("Cube", center, size); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Record("WireCube", center, size); }
        public static void DrawWireSphere(Vector3 center, float radius) { Record("WireSphere", center, Vector3.one * radius); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Engine.Logged.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// Draws and records nothing here, whereas Unity shows the line in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Input
    {
        static readonly Dictionary<string, string> buttons = new Dictionary<string, string> { { "A Button", "A" }, { "Start/Pause", "start" } };
        static readonly Dictionary<KeyCode, string> keys = new Dictionary<KeyCode, string>
        {
            { KeyCode.Space, "space" }, { KeyCode.Insert, "insert" }, { KeyCode.PageUp, "pageup" }, { KeyCode.RightShift, "rshift" }
        };

        static bool Held(string input) { return Engine.Held.Contains(input); }
        static bool Down(string input) { return Engine.Held.Contains(input) && !Engine.heldBefore.Contains(input); }
        static bool Up(string input) { return !Engine.Held.Contains(input) && Engine.heldBefore.Contains(input); }

        static string Button(string name)
        {
            string input;
            if (!buttons.TryGetValue(name, out input)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return input;
        }

        public static float GetAxis(string axisName)
        {
            if (axisName == "X Axis") return (Held("right") ? 1 : 0) - (Held("left") ? 1 : 0);
            if (axisName == "Y Axis") return (Held("down") ? 1 : 0) - (Held("up") ? 1 : 0);
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        public static bool GetButton(string buttonName) { return Held(Button(buttonName)); }
        public static bool GetButtonDown(string buttonName) { return Down(Button(buttonName)); }
        public static bool GetKey(KeyCode key) { return Held(keys[key]); }
        public static bool GetKeyDown(KeyCode key) { return Down(keys[key]); }
        public static bool GetKeyDown(string name) { return Down(name); }
        public static bool GetMouseButtonDown(int button) { return Down("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return Up("mouse" + button); }
        public static Vector3 mousePosition { get { return Engine.MousePosition; } }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second whatever a frame takes, whereas Unity measures the
        /// time since the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public static class Application
    {
        /// <summary>
        /// Only stored here, whereas Unity tries to render at that rate.
        /// </summary>
        public static int targetFrameRate { get; set; }
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) { Engine.levelToLoad = index; }
    }
}
