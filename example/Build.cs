/*
 * Creates the scene objects in code. Make, Ui and Box put each object under an optional parent at
 * a local position with no rotation. The other helpers add one component, or a small group of
 * children, on top of those. Audio and Particle build on Make and give each sound its own
 * generated clip. Event and Alpha change no objects; they fill in values that the other builders
 * use.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the objects that the scenes are built of, as Unity would load them from scene files.
/// </summary>
public static class Build
{
    /// <summary>
    /// With a null parent the object stays at the root, so x, y and z are world coordinates.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        Place(o, parent, x, y, z);
        return o;
    }

    static void Place(GameObject o, Transform parent, float x, float y, float z)
    {
        // The parent is set before the position, because the local position below is measured from
        // the new parent. Without a parent it is measured from the world.
        if (parent != null) o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, z);
        o.transform.localRotation = Quaternion.identity;
    }

    public static GameObject Ui(string name, Transform parent)
    {
        // The RectTransform is passed to the constructor so that UI objects have it from the start
        // and never get a plain Transform.
        GameObject o = new GameObject(name, typeof(RectTransform));
        Place(o, parent, 0, 0, 0);
        return o;
    }

    public static Image Image(string name, Transform parent, Color color, float fill = 1)
    {
        Image i = Ui(name, parent).AddComponent<Image>();
        i.color = color;
        // A fill of 1 draws the whole image; callers pass 0 for bars that start empty.
        i.fillAmount = fill;
        return i;
    }

    public static Text Text(string name, Transform parent, string text, Color color)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        t.color = color;
        return t;
    }

    /// <summary>
    /// The length is given in samples at 44100 per second, mono and not streamed: 0.5 seconds gives
    /// 22050 samples. The cast drops any fraction.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static AudioSource Audio(string name, Transform parent, float seconds)
    {
        AudioSource a = Make(name, parent).AddComponent<AudioSource>();
        a.clip = Clip(name, seconds);
        return a;
    }

    public static ParticleSystem Particle(string name, Transform parent, float sound_seconds = 1)
    {
        // Glow becomes child 0 and the sound becomes child 1, before the ParticleSystem is added
        // to the parent.
        GameObject o = Make(name, parent);
        Make("Glow", o.transform);
        Audio(name + "_Sound", o.transform, sound_seconds);
        return o.AddComponent<ParticleSystem>();
    }

    public static void Event(AnimationClip clip, float time, string function, int arg = 0)
    {
        // The int argument rides in intParameter and defaults to 0 for functions that ignore it.
        clip.AddEvent(new AnimationEvent { time = time, functionName = function, intParameter = arg });
    }

    /// <summary>
    /// Keeps the colour and replaces only alpha; callers pass 0 for elements that start fully
    /// transparent.
    /// </summary>
    public static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

    /// <summary>
    /// A solid box with a renderer, on a layer and tag.
    /// </summary>
    public static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, int layer = 0, string tag = "Untagged")
    {
        // The size goes only to the collider, and the renderer's base colour is set to white. The
        // layer numbers match the layer table in Commands.
        GameObject o = Build.Make(name, parent, at.x, at.y, at.z);
        o.layer = layer;
        o.tag = tag;
        o.AddComponent<BoxCollider>().size = size;
        o.AddComponent<Renderer>().material.SetColor("_BaseColor", Color.white);
        return o;
    }
}
