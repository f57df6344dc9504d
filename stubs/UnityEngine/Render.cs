// A stand-in for the Unity engine: renderers and materials as named colours and floats, lights,
// particles, text meshes, cameras, the screen and quality settings, Debug and Application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> Offsets = new Dictionary<string, Vector2>();
        public Material(Shader shader) { }
        public Material(Material source)
        {
            Colors = new Dictionary<string, Color>(source.Colors);
            Floats = new Dictionary<string, float>(source.Floats);
            Offsets = new Dictionary<string, Vector2>(source.Offsets);
        }
        /// <summary>
        /// HasProperty in this stub is true only for names already set through SetColor or
        /// SetFloat, or copied from a source material, unlike Unity, where it reports whether the
        /// material's shader declares the property.
        /// </summary>
        public bool HasProperty(string name) => Colors.ContainsKey(name) || Floats.ContainsKey(name);
        public Color GetColor(string name) => Colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
        public void SetColor(string name, Color value) { Colors[name] = value; }
        public float GetFloat(string name) => Floats.TryGetValue(name, out float f) ? f : 0;
        public void SetFloat(string name, float value) { Floats[name] = value; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        internal Vector2 GetTextureOffset(string name) => Offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0);
        public void SetTextureOffset(string name, Vector2 value) { Offsets[name] = value; }
    }

    public class Renderer : Component
    {
        public Material material = new Material((Shader)null);
        internal override Component Copy()
        {
            Renderer r = (Renderer)base.Copy();
            r.material = new Material(material);
            return r;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// A burst that counts as playing once it has been started.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.Live_Components<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }
        /// <summary>
        /// A ray from the camera through a pixel, with a 60 degree view upright.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float h = (float)Math.Tan(30 * Math.PI / 180), aspect = (float)Screen.width / Screen.height;
            Vector3 d = new Vector3((pixel.x / Screen.width * 2 - 1) * h * aspect, (pixel.y / Screen.height * 2 - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Out.WriteLine(message); }
        /// <summary>
        /// DrawRay has an empty body here and draws nothing, whereas Unity draws the line in the
        /// Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// Set once the game has asked to quit; the host ends.
        /// </summary>
        public static bool Has_Quit { get; internal set; }
        public static void Quit()
        {
            Has_Quit = true;
            Engine.Out.WriteLine("quit");
        }
    }

    public static class QualitySettings
    {
        public static readonly string[] names = { "Low", "Medium", "High", "Ultra" };
        internal static int Level = names.Length - 1;
        public static int GetQualityLevel() => Level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { Level = index; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 }
        };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; private set; } = FullScreenMode.FullScreenWindow;
        internal static void Reset() { SetResolution(1920, 1080, FullScreenMode.FullScreenWindow); }
        /// <summary>
        /// Width, height and mode change at once in this stub, while Unity applies a resolution
        /// change only after the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = mode;
        }
    }
}
