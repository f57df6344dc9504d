/*
 * Registers each scene's builder with the engine under its name. Each builder is wrapped so that
 * an EventSystem object with Event_System is added after it runs.
 */
using UnityEngine;

/// <summary>
/// The build's five scenes, each built in code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Registering an already used name replaces its builder, since Register_Scene writes into
        // a dictionary.
        Add("IntroScene", Intro_Scene.Build_Scene);
        Add("LogoScene", Logo_Scene.Build_Scene);
        Add("LoadingScene", Loading_Scene.Build_Scene);
        Add("GameScene", Game_Scene.Build_Scene);
        Add("ResultScene", Result_Scene.Build_Scene);
    }

    static void Add(string name, System.Action build)
    {
        Engine.Register_Scene(name, () =>
        {
            build();
            Build.Make("EventSystem").AddComponent<Event_System>();
        });
    }
}
