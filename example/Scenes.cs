using UnityEngine;

/// <summary>
/// The build's five scenes, each built in code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register_Scene("IntroScene", Intro_Scene.Build_Scene);
        Engine.Register_Scene("LogoScene", () => { });
        Engine.Register_Scene("LoadingScene", () => { });
        Engine.Register_Scene("GameScene", () => { });
        Engine.Register_Scene("ResultScene", () => { });
    }
}
