// A stand-in for the Unity engine: the frame loop, scripts' messages, coroutines, destroys and
// scenes. Engine is the host's side: the example registers scenes and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static List<(Object Obj, float When)> Destroys = new List<(Object, float)>();
        internal static int Version;
        internal static bool Building;
        internal static string Scene_Name = "";
        internal static string Pending_Scene;
        internal static AsyncOperation Pending_Async;
        static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Where printed lines go: scene loads, Debug.Log and script errors.
        /// </summary>
        public static TextWriter Out = Console.Out;
        /// <summary>
        /// Script errors so far; each was printed as one line starting with "error".
        /// </summary>
        public static int Errors;

        public static void Register_Scene(string name, Action build) { Builders[name] = build; }

        /// <summary>
        /// Keeps the object and its children out of the scene, as a prefab to copy.
        /// </summary>
        public static GameObject Prefab(GameObject o)
        {
            o.Prefab = true;
            return o;
        }

        /// <summary>
        /// Puts the engine's own state back as at a program's start; registered scenes stay.
        /// </summary>
        public static void Reset()
        {
            Objects.Clear();
            Coroutines.Clear();
            Destroys.Clear();
            Pending_Scene = null;
            Pending_Async = null;
            Scene_Name = "";
            Errors = 0;
            Time.time = 0;
            Input.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Physics.Reset();
            AudioListener.volume = 1;
            AudioSettings.Config = new AudioConfiguration { speakerMode = AudioSpeakerMode.Stereo };
            Screen.Reset();
            QualitySettings.Level = QualitySettings.names.Length - 1;
            Application.Has_Quit = false;
        }

        internal static IEnumerable<GameObject> Live() => Objects.Where(o => o.In_Scene && o.activeInHierarchy).ToList();

        internal static IEnumerable<T> Live_Components<T>() where T : Component
        {
            foreach (GameObject o in Live())
            {
                foreach (Component c in o.Components.ToList())
                {
                    if (c is T t && !c.Gone) yield return t;
                }
            }
        }

        static MethodInfo Find_Method(Type type, string name)
        {
            if (Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return Methods[(type, name)] = found;
        }

        /// <summary>
        /// Calls a script's method by name, private ones too; an exception is printed and the
        /// frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour m, string name, object arg = null)
        {
            MethodInfo method = Find_Method(m.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Error(m.GetType().Name + "." + name, e.InnerException);
            }
        }

        internal static void Error(string where, Exception e)
        {
            Errors++;
            Out.WriteLine("error " + where + ": " + e.GetType().Name + ": " + e.Message);
        }

        /// <summary>
        /// Sends a message to every script on the object, and to its children's when deep.
        /// </summary>
        internal static void Send_All(GameObject o, string name, object arg = null, bool deep = true)
        {
            foreach (Component c in o.Components.ToList())
            {
                if (c is MonoBehaviour m && !m.Gone && (m.enabled || !deep)) Send(m, name, arg);
            }
            if (!deep) return;
            foreach (Transform child in o.transform.Children.ToList())
            {
                if (child.gameObject.activeSelf) Send_All(child.gameObject, name, arg);
            }
        }

        static void Each(string name, Func<MonoBehaviour, bool> which)
        {
            foreach (MonoBehaviour m in Live_Components<MonoBehaviour>().ToList())
            {
                if (!m.Gone && m.enabled && m.gameObject.activeInHierarchy && which(m)) Send(m, name);
            }
        }

        internal static bool Step(Coroutine c)
        {
            try
            {
                if (!c.Routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Error(c.Owner.GetType().Name + " coroutine", e);
                return false;
            }
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, including an
            // AsyncOperation or a nested Coroutine, resumes it the next frame, whereas Unity waits
            // for that operation or coroutine to finish.
            c.Until = c.Routine.Current is WaitForSeconds w ? Time.time + w.Seconds : 0;
            return true;
        }

        /// <summary>
        /// Runs one frame: input edges, Start, FixedUpdate, physics, Update, coroutines,
        /// animators, due destroys, then a pending scene load.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.Begin_Frame();
            Each("Start", m =>
            {
                if (m.Started) return false;
                m.Started = true;
                return true;
            });
            Each("FixedUpdate", m => m.Started);
            Physics.Step();
            Each("Update", m => m.Started);
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (c.Owner.Gone || !c.Owner.gameObject.activeInHierarchy) Coroutines.Remove(c);
                else if (Time.time >= c.Until - 1e-4f && !Step(c)) Coroutines.Remove(c);
            }
            foreach (Animator a in Live_Components<Animator>())
            {
                if (a.enabled && !a.Gone) a.Step(Time.deltaTime);
            }
            foreach (var d in Destroys.ToList())
            {
                if (d.When > Time.time + 1e-4f) continue;
                Destroys.Remove(d);
                Remove(d.Obj);
            }
            if (Pending_Async != null)
            {
                // Progress here climbs by up to 0.3 a frame and holds at 0.9. With
                // allowSceneActivation true, the scene loads at the end of the frame that reaches
                // 0.9. Progress never shows 1, unlike Unity's, which does when the load completes.
                Pending_Async.progress = Mathf.MoveTowards(Pending_Async.progress, 0.9f, 0.3f);
                if (Pending_Async.progress >= 0.9f && Pending_Async.allowSceneActivation) Pending_Scene = Pending_Async.Scene;
            }
            if (Pending_Scene != null) Load(Pending_Scene);
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy here, though Unity calls them on the
        /// destroyed object's scripts.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj.Gone) return;
            Version++;
            if (obj is GameObject o)
            {
                o.transform.SetParent(null);
                Mark(o);
            }
            else
            {
                obj.Destroyed = true;
            }
        }

        static void Mark(GameObject o)
        {
            o.Destroyed = true;
            Objects.Remove(o);
            foreach (Transform child in o.transform.Children)
            {
                Mark(child.gameObject);
            }
        }

        /// <summary>
        /// Loads a scene now: every object goes, the scene's builder runs, "scene NAME" is printed.
        /// </summary>
        public static void Load(string name)
        {
            Pending_Scene = null;
            Pending_Async = null;
            if (!Builders.TryGetValue(name, out Action build))
            {
                Error("SceneManager.LoadScene", new ArgumentException("no scene named " + name));
                return;
            }
            foreach (GameObject o in Objects)
            {
                o.Destroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            Destroys.Clear();
            Physics.Reset();
            Scene_Name = name;
            Building = true;
            try
            {
                build();
            }
            finally
            {
                Building = false;
            }
            foreach (GameObject o in Live().Where(o => o.transform.parent is null))
            {
                Send_All(o, "OnEnable");
            }
            Out.WriteLine("scene " + name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.Scene_Name };
        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string name) { Engine.Pending_Scene = name; }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            // A second async load replaces the pending one here, so only the last named scene
            // loads, whereas Unity carries out each request.
            Engine.Pending_Async = new AsyncOperation { Scene = name };
            return Engine.Pending_Async;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string Scene;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}
