// A stand-in for the Unity engine: objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;
        string Own_Name = "";
        public virtual string name { get { return Own_Name; } set { Own_Name = value; } }
        internal virtual bool Gone => Destroyed;

        // A destroyed object compares equal to null, as the engine's do.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.Gone, bn = b is null || b.Gone;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Removes the object at the end of the frame, or t seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is null) return;
            Engine.Destroys.Add((obj, Time.time + t));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Copy(parent);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Enable_All();
            if (original is GameObject) return copy as T;
            return copy.GetComponent(original.GetType()) as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Prefab;
        bool Active = true;
        string Tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.Own_Object = this;
            Components.Add(t);
            foreach (Type c in components)
            {
                if (c != typeof(RectTransform)) AddComponent(c);
            }
            Engine.Objects.Add(this);
            Engine.Version++;
        }

        public Transform transform => (Transform)Components[0];
        /// <summary>
        /// Any string is accepted as a tag, and CompareTag just compares strings; Unity rejects a
        /// tag the project does not define.
        /// </summary>
        public string tag { get { return Tag; } set { Tag = value; } }
        public bool CompareTag(string t) => Tag == t;
        public bool activeSelf => Active;
        public bool activeInHierarchy => Active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool In_Scene => !Destroyed && !Root.Prefab;
        GameObject Root => transform.parent is null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value)
        {
            if (Active == value) return;
            bool before = activeInHierarchy;
            Active = value;
            Engine.Version++;
            if (before != activeInHierarchy && In_Scene && !Engine.Building) Engine.Send_All(this, value ? "OnEnable" : "OnDisable");
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.Own_Object = this;
            Components.Add(c);
            Engine.Version++;
            if (c is MonoBehaviour m && activeInHierarchy && In_Scene && !Engine.Building) Engine.Send(m, "OnEnable");
            return c;
        }
        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
        public T[] GetComponents<T>() where T : class => Components.Where(c => !c.Destroyed).OfType<T>().ToArray();
        public Component GetComponent(Type type) => Components.FirstOrDefault(c => !c.Destroyed && type.IsInstanceOfType(c));

        /// <summary>
        /// Compares the whole name only, so a name containing '/' is not followed as a path through
        /// the hierarchy, as Unity's Find does.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.Tag == tag);

        /// <summary>
        /// Copies this object, its children and a shallow copy of their components.
        /// </summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { Tag = Tag, layer = layer, Active = Active };
            Transform t = transform, n = copy.transform;
            if (t is RectTransform)
            {
                n = new RectTransform { Own_Object = copy };
                copy.Components[0] = n;
            }
            n.localPosition = t.localPosition;
            n.localRotation = t.localRotation;
            n.localScale = t.localScale;
            if (parent != null) n.Attach(parent);
            foreach (Component c in Components.Skip(1).Where(c => !c.Destroyed))
            {
                Component k = c.Copy();
                k.Own_Object = copy;
                copy.Components.Add(k);
            }
            foreach (Transform child in t.Children.ToList())
            {
                child.gameObject.Copy(n);
            }
            return copy;
        }

        internal void Enable_All()
        {
            if (activeInHierarchy && In_Scene) Engine.Send_All(this, "OnEnable");
        }
    }

    public class Component : Object
    {
        internal GameObject Own_Object;
        public GameObject gameObject => Own_Object;
        public Transform transform => Own_Object.transform;
        public override string name { get { return Own_Object.name; } set { Own_Object.name = value; } }
        public string tag { get { return Own_Object.tag; } set { Own_Object.tag = value; } }
        internal override bool Gone => Destroyed || Own_Object.Destroyed;
        public bool CompareTag(string t) => Own_Object.CompareTag(t);
        public T GetComponent<T>() where T : class => Own_Object.GetComponent<T>();
        internal virtual Component Copy()
        {
            // MemberwiseClone copies fields shallowly, so lists and arrays stay shared with the
            // original and references to objects inside the copied hierarchy still point at the
            // originals; Unity's Instantiate copies serialized collections and remaps such
            // references to the copies.
            Component c = (Component)MemberwiseClone();
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        Transform Parent;
        Vector3 Position, Scale = Vector3.one;
        Quaternion Rotation = Quaternion.identity;

        public Vector3 localPosition { get { return Position; } set { Position = value; Engine.Version++; } }
        public Quaternion localRotation { get { return Rotation; } set { Rotation = value; Engine.Version++; } }
        public Vector3 localScale { get { return Scale; } set { Scale = value; Engine.Version++; } }
        public Vector3 localEulerAngles { get { return Rotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return TransformPoint(Vector3.zero); }
            set { localPosition = Parent is null ? value : Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return Parent is null ? Rotation : Parent.rotation * Rotation; }
            set { localRotation = Parent is null ? value : Quaternion.Inverse(Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal here, while Unity exposes them
        /// publicly.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = Position + Rotation * Vector3.Scale(Scale, p);
            return Parent is null ? v : Parent.TransformPoint(v);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(Rotation) * ((Parent is null ? p : Parent.InverseTransformPoint(p)) - Position);
            return new Vector3(v.x / Scale.x, v.y / Scale.y, v.z / Scale.z);
        }

        public Transform parent { get { return Parent; } set { SetParent(value); } }
        /// <summary>
        /// Keeps the world position and rotation; the child goes last.
        /// </summary>
        public void SetParent(Transform p)
        {
            // World scale is not kept: localScale stays as it was, so under a scaled parent the
            // child's size changes, whereas Unity's default SetParent also adjusts localScale.
            Vector3 pos = position;
            Quaternion rot = rotation;
            Attach(p);
            position = pos;
            rotation = rot;
        }
        internal void Attach(Transform p)
        {
            if (Parent is not null) Parent.Children.Remove(this);
            Parent = p;
            if (p is not null) p.Children.Add(this);
            Engine.Version++;
        }
        public int childCount => Children.Count;
        public Transform GetChild(int i) => Children[i];

        public void Rotate(Vector3 eulers) { localRotation = Rotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        bool On = true;
        public bool enabled
        {
            get { return On; }
            set
            {
                if (On == value) return;
                On = value;
                Engine.Version++;
                if (this is MonoBehaviour m && gameObject.activeInHierarchy && gameObject.In_Scene && !Engine.Building) Engine.Send(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Started;
        internal override Component Copy()
        {
            MonoBehaviour m = (MonoBehaviour)base.Copy();
            m.Started = false;
            return m;
        }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { Owner = this, Routine = routine };
            if (Engine.Step(c)) Engine.Coroutines.Add(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal float Until;
    }

    public class WaitForSeconds
    {
        internal float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
