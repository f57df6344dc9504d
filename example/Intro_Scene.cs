/*
 * Builds the intro scene for the Intro script: a canvas, one object whose animator chains two
 * clips with timed events, a spark particle, four sounds, and the gauge, skip text and cover panel
 * handed to Intro.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// IntroScene: the intro's animator plays "Break" then "Break 0" (7 s) with its events; holding
/// Space fills the gauge I and skips it; both fade Panel in and open LogoScene.
/// </summary>
public static class Intro_Scene
{
    public static void Build_Scene()
    {
        GameObject canvas = Build.Ui("Canvas", null);
        GameObject o = Build.Make("Intro");
        Animator ani = o.AddComponent<Animator>();
        // The animator reads Entry when it first steps, so Break plays first instead of the
        // default Idle.
        ani.runtimeAnimatorController.Entry = "Break";
        // Break lasts 3 s and then hands over to Break 0, which has no follower and holds at its
        // end.
        AnimationClip a = ani.runtimeAnimatorController.Add_Clip("Break", 3, "Break 0");
        Build.Event(a, 0.5f, "Spark");
        Build.Event(a, 1.5f, "Boom", 0);
        AnimationClip b = ani.runtimeAnimatorController.Add_Clip("Break 0", 4);
        Build.Event(b, 1, "Boom", 0);
        Build.Event(b, 2.5f, "Boom", 1);
        // An event at the clip's full length still fires, since Step takes events up to the
        // current time plus a small margin.
        Build.Event(b, 4, "isDone");
        Intro intro = o.AddComponent<Intro>();
        intro.P = Build.Particle("Spark", o.transform);
        Transform sounds = Build.Make("Sounds", o.transform).transform;
        intro.A = Build.Audio("Boom", sounds, 2);
        intro.A_0 = Build.Audio("Crack", sounds, 2);
        intro.A_1 = Build.Audio("Break", sounds, 2);
        intro.A_2 = Build.Audio("Glass", sounds, 2);
        intro.Img = Build.Image("Gauge_Back", canvas.transform, Build.Alpha(Color.gray, 0));
        // The gauge is a child of its backing image, so it moves with it.
        intro.I = Build.Image("Gauge", intro.Img.transform, Build.Alpha(Color.white, 0), 0);
        intro.T = Build.Text("Skip", canvas.transform, "Hold Space to skip", Build.Alpha(Color.white, 0));
        intro.Panel = Build.Image("Panel", canvas.transform, Build.Alpha(Color.black, 0));
    }
}
