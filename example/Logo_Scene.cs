/*
 * Builds the title scene in code: a camera, a canvas of hidden panels, a Title object carrying
 * Logo, Option, music tracks and a click sound, and four 3D menu buttons under Menu. Each panel
 * button and each 3D button gets a Text_Sync holding the panel Image it belongs to and the shared
 * click source. Sync_Button drives its Text_Sync by calling Sync(true) then Sync(false) on a UI
 * click. The Setting panel comes from Option_Panel.Build_Panel, which also fills Option's fields,
 * so every panel must exist before the 3D buttons read their Images.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LogoScene, the title: the camera looks along +z at four 3D buttons (tag Finish) named Start,
/// Setting, Credits and Exit, at screen pixels (960, 820), (960, 633), (960, 446) and (960, 259);
/// Setting, Credits and Exit open Option's panels, each closed by its Keep button.
/// </summary>
public static class Logo_Scene
{
    public static void Build_Scene()
    {
        GameObject cam = Build.Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        GameObject canvas = Build.Ui("Canvas", null);
        GameObject title = Build.Make("Title");
        // The Title object gets its own AudioSource with a Click clip. This is apart from the
        // child click source built below, which the buttons share.
        title.AddComponent<AudioSource>().clip = Build.Clip("Click", 0.3f);
        Logo logo = title.AddComponent<Logo>();
        Option o = title.AddComponent<Option>();
        logo.Sound = Build.Make("Sound", title.transform).transform;
        // This gives Track_0, Track_1 and Track_2 under Sound, with third arguments 3, 4 and 5.
        for (int i = 0; i < 3; i++)
        {
            Build.Audio("Track_" + i, logo.Sound, 3 + i);
        }
        AudioSource click = Build.Audio("Click", title.transform, 0.3f);
        // Build_Panel returns the panel already inactive, and Keep is then added as its child.
        o.Setting_Image = Option_Panel.Build_Panel(o, "Setting_Image", canvas.transform);
        Sync_Button("Keep", o.Setting_Image.transform, o.Setting_Image.GetComponent<Image>(), click);
        o.Credit = Panel("Credit", canvas.transform, click);
        o.Quit = Panel("Quit", canvas.transform, click);
        // Quit holds both Keep and Yes, and both of their Text_Syncs point at the same Quit Image.
        Sync_Button("Yes", o.Quit.transform, o.Quit.GetComponent<Image>(), click);
        Transform menu = Build.Make("Menu").transform;
        menu.gameObject.AddComponent<Image>().color = new Color(0.34f, 0.34f, 0.34f);
        Button_3D("Start", menu, 3, null, click);
        Button_3D("Setting", menu, 1, o.Setting_Image.GetComponent<Image>(), click);
        Button_3D("Credits", menu, -1, o.Credit.GetComponent<Image>(), click);
        Button_3D("Exit", menu, -3, o.Quit.GetComponent<Image>(), click);
        logo.Go = Build.Image("Go", canvas.transform, Color.black);
    }

    /// <summary>
    /// Makes a dark panel (alpha 0.9) with its own Keep button and returns it hidden.
    /// </summary>
    static GameObject Panel(string name, Transform canvas, AudioSource click)
    {
        Image panel = Build.Image(name, canvas, new Color(0.1f, 0.1f, 0.1f, 0.9f));
        Sync_Button("Keep", panel.transform, panel, click);
        // The panel is deactivated after Keep is added, so the scene starts with it closed.
        panel.gameObject.SetActive(false);
        return panel.gameObject;
    }

    /// <summary>
    /// A panel button: its click presses and releases its Text_Sync, whose name picks the action.
    /// </summary>
    public static void Sync_Button(string name, Transform parent, Image panel, AudioSource click)
    {
        // The label's object name and its shown text are both the given name.
        Text text = Build.Text(name, parent, name, Color.white);
        Text_Sync sync = text.gameObject.AddComponent<Text_Sync>();
        sync.I = panel;
        sync.Audio = click;
        Option_Panel.Click(text.gameObject, () =>
        {
            sync.Sync(true);
            sync.Sync(false);
        });
    }

    /// <summary>
    /// The 3D button is tagged Finish and given a 4 by 1.5 by 0.5 box collider and a gray base
    /// color of 171/255, about 0.67.
    /// </summary>
    static void Button_3D(string name, Transform menu, float y, Image panel, AudioSource click)
    {
        GameObject b = Build.Make(name, menu, 0, y, 10);
        b.tag = "Finish";
        b.AddComponent<BoxCollider>().size = new Vector3(4, 1.5f, 0.5f);
        b.AddComponent<Renderer>().material.SetColor("_BaseColor", new Color(171 / 255f, 171 / 255f, 171 / 255f));
        // A UI Text holding the name sits on the 3D object itself beside its Text_Sync. The
        // visible label is the TextMesh child.
        b.AddComponent<Text>().text = name;
        Text_Sync sync = b.AddComponent<Text_Sync>();
        sync.I = panel;
        sync.Audio = click;
        Build.Make("Label", b.transform).AddComponent<TextMesh>().text = name;
    }
}
