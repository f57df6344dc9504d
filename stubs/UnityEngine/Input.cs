// A stand-in for the Unity engine: input that the host holds and releases, and the key codes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, LeftShift, RightShift, LeftControl, RightControl, LeftAlt,
        UpArrow, DownArrow, LeftArrow, RightArrow, Period, Slash, Minus, Comma,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Before = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        /// <summary>
        /// The host holds a key or mouse button down, or lets it go; the edges show in the next frame.
        /// </summary>
        public static void Set_Key(KeyCode key, bool held)
        {
            if (held) Held.Add(key);
            else Held.Remove(key);
        }
        /// <summary>
        /// The host sets "Mouse X" or "Mouse Y".
        /// </summary>
        public static void Set_Axis(string name, float value) { Axes[name] = value; }

        internal static void Reset()
        {
            Held.Clear();
            Before.Clear();
            Down.Clear();
            Up.Clear();
            Axes.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void Begin_Frame()
        {
            Down.Clear();
            Up.Clear();
            Down.UnionWith(Held.Except(Before));
            Up.UnionWith(Before.Except(Held));
            Before.Clear();
            Before.UnionWith(Held);
        }

        public static bool GetKey(KeyCode key) => Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => Down.Count > 0;

        /// <summary>
        /// "Horizontal" is D minus A and "Vertical" W minus S; the mouse axes are the host's.
        /// </summary>
        public static float GetAxis(string name)
        {
            if (name == "Horizontal") return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
            if (name == "Vertical") return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
            return Axes.TryGetValue(name, out float v) ? v : 0;
        }
    }
}
