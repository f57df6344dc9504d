/*
 * Builds the settings panel under a canvas and stores each control in the given Option's fields.
 * Click, Dropdown and a slider listener wire every control to an Option method, and the panel
 * comes back inactive for Option to show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The settings panel that Option drives, on the title and in the game's Escape menu: the Display
/// tab (quality, resolution, window mode), the Audio tab (speaker mode, BGM volume) and Done.
/// </summary>
public static class Option_Panel
{
    /// <summary>
    /// Adds a Button to the object and hangs the action on its click, so any image or text becomes
    /// clickable.
    /// </summary>
    public static void Click(GameObject o, UnityAction click)
    {
        o.AddComponent<Button>().onClick.AddListener(click);
    }

    /// <summary>
    /// A dropdown holding the entries a scene file would hold, wired to its handler.
    /// </summary>
    public static Dropdown Dropdown(string name, Transform parent, string[] entries, int value, UnityAction changed)
    {
        Dropdown d = Build.Ui(name, parent).AddComponent<Dropdown>();
        // Entries are appended in order, so dropdown index i shows entries[i].
        d.options.AddRange(entries.Select(e => new Dropdown.OptionData { text = e }));
        // The value is set before the listener is added, so the starting selection calls no
        // handler.
        d.value = value;
        // The handler gets no argument, because the new index is dropped. With a null handler, no
        // listener is added.
        if (changed != null) d.onValueChanged.AddListener(v => changed());
        return d;
    }

    public static GameObject Build_Panel(Option o, string name, Transform canvas)
    {
        Image setting = Build.Image(name, canvas, new Color(0.1f, 0.1f, 0.1f, 0.9f));
        o.ui = Build.Image("Frame", setting.transform, new Color(0.3f, 0.8f, 1));
        o.Done = Build.Image("Done", setting.transform, new Color(0.3f, 0.8f, 1));
        Click(o.Done.gameObject, o.Setting_Done);
        o.Dis = Build.Text("Display", setting.transform, "DISPLAY", new Color(0.3f, 0.8f, 1));
        Click(o.Dis.gameObject, () => o.UI_CLICK(true));
        // The Audio title starts faded (alpha 0.4) while Display is fully opaque, matching the
        // Display sub-panel being the one shown first.
        o.Au = Build.Text("Audio", setting.transform, "AUDIO", new Color(1, 0.6f, 0.2f, 0.4f));
        Click(o.Au.gameObject, () => o.UI_CLICK(false));
        o.D = Build.Ui("Display_Panel", setting.transform);
        o.DP = Dropdown("DP", o.D.transform, QualitySettings.names, QualitySettings.GetQualityLevel(), o.SetQuality);
        // Each entry reads like "1920 X 1080". The start index is -1 when the current window size
        // matches no listed resolution.
        o.RE_DP = Dropdown("RE_DP", o.D.transform, Screen.resolutions.Select(r => r.width + " X " + r.height).ToArray(),
            System.Array.FindIndex(Screen.resolutions, r => r.width == Screen.width && r.height == Screen.height), o.Resolution);
        // FullScreenMode values 0 to 3 are listed in order, so the index equals the enum value.
        // Both this and the resolution dropdown call Resolution.
        o.Mode = Dropdown("Mode", o.D.transform, Enumerable.Range(0, 4).Select(i => ((FullScreenMode)i).ToString()).ToArray(), (int)Screen.fullScreenMode, o.Resolution);
        o.A = Build.Ui("Audio_Panel", setting.transform);
        o.A.SetActive(false);
        // The list starts at value 1 and skips Raw, hence the -1: Stereo (2) selects index 1 and
        // Prologic (7) selects index 6.
        o.Audio_Mode = Dropdown("Audio_Mode", o.A.transform, Enumerable.Range(1, 7).Select(i => ((AudioSpeakerMode)i).ToString()).ToArray(),
            (int)AudioSettings.GetConfiguration().speakerMode - 1, o.Audio_Mode_Change);
        o.BGM = Build.Ui("BGM", o.A.transform).AddComponent<Slider>();
        // The volume is set before the listener is added, so building the slider calls no
        // Change_Audio.
        o.BGM.value = AudioListener.volume;
        o.BGM.onValueChanged.AddListener(v => o.Change_Audio());
        setting.gameObject.SetActive(false);
        return setting.gameObject;
    }
}
