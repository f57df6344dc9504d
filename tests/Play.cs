using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example at a scene as a fresh program would, and types its commands.
/// </summary>
public static class Play
{
    public static StringWriter Output;

    public static void Start(string scene)
    {
        // Statics of the scripts start over, as in a new run of the program.
        Logo.Loading = false;
        Player_UI.Loading_done = Player_UI.Hit = false;
        ChangeView.Drone = ChangeView.Pause = false;
        ChangeView.DroneHp = 1;
        ChangeView.Change = 0;
        VALUE.Number = 100;
        Engine.Reset();
        Event_System.Input.Clear();
        Engine.Out = Output = new StringWriter();
        Commands.Start(scene);
    }

    public static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    /// <summary>
    /// No script threw; the printed lines tell which did.
    /// </summary>
    public static void No_Errors()
    {
        Assert.True(Engine.Errors == 0, Output.ToString());
    }

    public static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
