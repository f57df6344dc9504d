// A stand-in for the Unity engine's post-processing: a volume with a profile of settings.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : Object
    {
    }

    public class FloatParameter
    {
        public float value;
    }

    public class Vignette : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class PostProcessProfile : Object
    {
        readonly List<PostProcessEffectSettings> Settings = new List<PostProcessEffectSettings>();
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            T t = new T();
            Settings.Add(t);
            return t;
        }
        public T GetSetting<T>() where T : PostProcessEffectSettings => Settings.OfType<T>().FirstOrDefault();
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}

namespace UnityEngine.Animations
{
    // AI.cs names this namespace and uses nothing from it.
    static class Nothing_Used
    {
    }
}
