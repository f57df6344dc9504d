// A stand-in for the Unity engine: an animator that plays the clips the host declares, starts
// them on a trigger, a parameter reaching a value or at entry, and calls their events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> Events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) { Events.Add(e); }
    }

    /// <summary>
    /// The host's declaration of clips: the clip that follows each, and what starts them.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, AnimationClip> Clips = new Dictionary<string, AnimationClip>();
        internal readonly Dictionary<string, string> Then = new Dictionary<string, string>();
        internal readonly List<(string Parameter, int Value, string Clip)> Starts = new List<(string, int, string)>();
        public string Entry = "Idle";

        /// <summary>
        /// Declares a clip; then names the clip that follows it, else it holds at its end.
        /// </summary>
        public AnimationClip Add_Clip(string name, float length, string then = null)
        {
            AnimationClip clip = new AnimationClip { name = name, length = length };
            Clips[name] = clip;
            if (then != null) Then[name] = then;
            return clip;
        }
        /// <summary>
        /// The clip starts when the trigger is set, or the bool or int parameter becomes the value.
        /// </summary>
        public void Start_On(string parameter, string clip, int value = 1) { Starts.Add((parameter, value, clip)); }

        internal AnimationClip Clip(string name)
        {
            if (!Clips.TryGetValue(name, out AnimationClip c)) c = Add_Clip(name, 0);
            return c;
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        Dictionary<string, int> Values = new Dictionary<string, int>();
        AnimationClip Clip;
        float Clip_Time;
        string Pending;

        internal override Component Copy()
        {
            Animator a = (Animator)base.Copy();
            a.Values = new Dictionary<string, int>(Values);
            return a;
        }

        void Set(string name, int value, bool trigger)
        {
            bool changed = !Values.TryGetValue(name, out int old) || old != value;
            Values[name] = value;
            if (!changed && !trigger) return;
            foreach (var s in runtimeAnimatorController.Starts)
            {
                if (s.Parameter == name && s.Value == value) Pending = s.Clip;
            }
        }
        public void SetBool(string name, bool value) { Set(name, value ? 1 : 0, false); }
        public bool GetBool(string name) => GetInteger(name) != 0;
        public void SetInteger(string name, int value) { Set(name, value, false); }
        public int GetInteger(string name) => Values.TryGetValue(name, out int v) ? v : 0;
        public void SetTrigger(string name) { Set(name, 1, true); }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (Clip == null) Play(runtimeAnimatorController.Entry);
            return new[] { new AnimatorClipInfo { clip = Clip } };
        }

        void Play(string name)
        {
            Clip = runtimeAnimatorController.Clip(name);
            Clip_Time = -1;
        }

        /// <summary>
        /// Advances the clip, calls the events it passes on every script of this object, and moves
        /// on to the next clip at its end.
        /// </summary>
        internal void Step(float dt)
        {
            if (Clip == null) Play(runtimeAnimatorController.Entry);
            if (Pending != null)
            {
                Play(Pending);
                Pending = null;
            }
            AnimationClip clip = Clip;
            float from = Clip_Time, to = Clip_Time < 0 ? 0 : Clip_Time + dt;
            Clip_Time = to;
            foreach (AnimationEvent e in clip.Events.Where(e => e.time > from + 1e-4f && e.time <= to + 1e-4f).ToList())
            {
                if (Clip != clip || Gone) return;
                Engine.Send_All(gameObject, e.functionName, e.intParameter, false);
            }
            if (Clip == clip && Pending == null && to >= clip.length && runtimeAnimatorController.Then.TryGetValue(clip.name, out string next)) Play(next);
        }
    }
}
