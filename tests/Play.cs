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

    /// <summary>
    /// Starts GameScene and waits out the loading animation.
    /// </summary>
    public static Player Begin()
    {
        Start("GameScene");
        Type("wait 220");
        return Get<Player>("Player");
    }

    public static void Turn(float degrees)
    {
        Type("axis Mouse X " + Number(degrees / 10), "wait 10", "axis Mouse X 0", "wait 1");
    }

    /// <summary>
    /// Turns and pitches the view onto a point in one frame, as a player moving the mouse.
    /// </summary>
    public static void Aim_At(Vector3 target)
    {
        Player p = Get<Player>("Player");
        Vector3 d = target - p.PlayerCam.transform.position;
        float yaw = System.MathF.Atan2(d.x, d.z) * 180 / System.MathF.PI - p.transform.eulerAngles.y;
        float pitch = System.MathF.Atan2(-d.y, System.MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / System.MathF.PI;
        float now = p.Offset.localEulerAngles.x;
        Type("axis Mouse X " + Number((yaw % 360 + 540) % 360 - 180), "axis Mouse Y " + Number((now > 180 ? now - 360 : now) - pitch), "wait 1", "axis Mouse X 0", "axis Mouse Y 0");
    }

    /// <summary>
    /// Turns to the lift behind the spawn, presses E and waits for the next stage.
    /// </summary>
    public static void Ride_Lift()
    {
        Turn(180);
        Type("press E", "wait 110");
    }

    static string Number(float f) => f.ToString(System.Globalization.CultureInfo.InvariantCulture);

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.1f, expected + " != " + actual);
    }
}
