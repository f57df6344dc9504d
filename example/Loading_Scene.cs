using UnityEngine;

/// <summary>
/// LoadingScene: the bar S, and the TV whose light and screen flicker while GameScene loads.
/// </summary>
public static class Loading_Scene
{
    public static void Build_Scene()
    {
        GameObject canvas = Build.Ui("Canvas", null);
        Loading l = Build.Make("Loading").AddComponent<Loading>();
        l.S = Build.Image("Bar", canvas.transform, Color.white, 0);
        GameObject tv = Build.Make("TV", null, 0, 1, 5);
        l.TV_light = tv.AddComponent<Renderer>();
        l.TV_light.material.SetColor("_EmissionColor", Color.white);
        l.TV = Build.Make("TV_Light", tv.transform).AddComponent<Light>();
    }
}
