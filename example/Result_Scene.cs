using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ResultScene: the No. label, the cover image I, looping tracks, the particle P replayed every
/// 4 s, and the Yes (play again) and No (title) buttons.
/// </summary>
public static class Result_Scene
{
    public static void Build_Scene()
    {
        GameObject canvas = Build.Ui("Canvas", null);
        GameObject o = Build.Make("Result");
        o.AddComponent<AudioSource>().clip = Build.Clip("Click", 0.3f);
        Result r = o.AddComponent<Result>();
        r.P = Build.Particle("Confetti", o.transform);
        r.Num = Build.Text("Num", canvas.transform, "", Color.white);
        r.Sound = Build.Make("Sound", o.transform).transform;
        for (int i = 0; i < 2; i++)
        {
            Build.Audio("Track_" + i, r.Sound, 3 + i);
        }
        Option_Panel.Click(Build.Ui("Yes", canvas.transform), () => r.Click_UI(true));
        Option_Panel.Click(Build.Ui("No", canvas.transform), () => r.Click_UI(false));
        r.I = Build.Image("Cover", canvas.transform, Color.black);
    }
}
