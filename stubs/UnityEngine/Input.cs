// Stand-in for the Unity engine's API: input that the host sets for a frame, time, cursor and screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        E,
        F3,
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> heldLastFrame = new HashSet<string>();
        static float mouseX;
        static float mouseY;

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
                default: throw new ArgumentException("Input axis " + axisName + " is not set up");
            }
        }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                // Horizontal reads only d and a, Vertical only w and s; Unity's default axes also
                // take the arrow keys.
                case "Horizontal": return Held("d") - Held("a");
                case "Vertical": return Held("w") - Held("s");
                default: throw new ArgumentException("Input axis " + axisName + " is not set up");
            }
        }

        /// <summary>
        /// An unknown key name gives false here, whereas Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => Down(Name(key));
        public static bool GetKeyUp(KeyCode key) => Up(Name(key));
        public static bool GetMouseButtonDown(int button) => Down("mouse " + button);
        public static bool GetMouseButtonUp(int button) => Up("mouse " + button);

        // The host's side: a key ("w", "left shift", "e", "mouse 0", ...) held down or let go, and the
        // mouse axes for the coming frame.
        public static void SetKey(string name, bool down)
        {
            if (down)
            {
                held.Add(name);
            }
            else
            {
                held.Remove(name);
            }
        }

        public static void SetMouseAxes(float x, float y)
        {
            mouseX = x;
            mouseY = y;
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            SetMouseAxes(0, 0);
        }

        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();
        static bool Down(string name) => held.Contains(name) && !heldLastFrame.Contains(name);
        static bool Up(string name) => !held.Contains(name) && heldLastFrame.Contains(name);
        static int Held(string name) => held.Contains(name) ? 1 : 0;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Screen
    {
        // The console has no window; the height is that of a 1080p display.
        public static int height => 1080;
    }
}
