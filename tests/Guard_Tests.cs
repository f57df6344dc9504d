/*
 * Checks guard and camera behaviour by steering the player with scripted input, aiming with
 * Play.Aim_At and reading AI and CCTV fields such as Hp, Ani integers, Off, Spark and Smoke.
 * Guards are found by object name, and their hit zones by the "_Body" and "_Head" name suffixes.
 * Death is read from p.Dead, the See indicator's alpha and the switch to ResultScene, while shot
 * props are checked through the clones they spawn.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Stage 0's guards and cameras, the alarm on stage 2, and the shot effects.
/// </summary>
public class Guard_Tests
{
    static AI Guard(string name) => Play.Get<AI>(name);

    /// <summary>
    /// Fires one shot at the aim point and waits 20 so the hit and its effects are in place before
    /// the caller asserts.
    /// </summary>
    static void Shoot_At(Vector3 target)
    {
        Play.Aim_At(target);
        Play.Type("press Mouse0", "wait 20");
    }

    static Vector3 Body(string guard) => GameObject.Find(guard + "_Body").transform.position;

    /// <summary>
    /// From the spawn through the doorway of Wall_East into the east room, to x.
    /// </summary>
    static void Enter_East_Room(int x)
    {
        // At the 0.5 units per wait that walking reaches in Game_Tests, 32 waits of W cover 16
        // units and x × 2 waits of D cover x units sideways.
        Play.Type("hold W", "wait 32", "release W", "hold D", "wait " + x * 2, "release D", "wait 1");
    }

    [Fact]
    public void The_Patrol_Walks_Its_Waypoints_And_A_Guard_That_Sees_The_Player_Kills_Him()
    {
        Player p = Play.Begin();
        AI patrol = Guard("Guard_Patrol");
        // The patrol starts at (150, 0, 40) facing 0 degrees and within 60 waits has turned to 90.
        Play.Near(new Vector3(150, 0, 40), patrol.transform.position);
        Assert.Equal(0, patrol.transform.eulerAngles.y, 1);
        Play.Type("wait 60");
        Assert.Equal(90, patrol.transform.eulerAngles.y, 1);
        Assert.True(Play.Get<AudioSource>("Guard_Patrol_Step_0").isPlaying || Play.Get<AudioSource>("Guard_Patrol_Step_1").isPlaying);
        Play.Type("hold W", "wait 32", "release W", "hold D");
        bool warned = false;
        // The loop stops when the player dies or after 900 waits, and warned records that the See
        // alpha passed through the 0.6 to 0.9 band while he was still alive.
        for (int i = 0; i < 900 && p.Dead == 0; i++)
        {
            Play.Type("wait 1");
            // Past 0.6 the guard only turns to the player; he dies at 1.
            if (p.ui.See.color.a >= 0.6f && p.ui.See.color.a < 0.9f && !warned)
            {
                warned = true;
                Assert.Equal(0, p.Dead);
            }
        }
        Assert.True(warned);
        Assert.Equal(1, p.Dead);
        Assert.InRange(p.ui.See.color.a, 0.99f, 1);
        // Either guard may have made the kill, so the one whose Aim integer is 2 is taken as the
        // killer.
        AI killer = Guard("Guard_Watch").Ani.GetInteger("Aim") == 2 ? Guard("Guard_Watch") : patrol;
        Assert.Equal(2, killer.Ani.GetInteger("Aim"));
        Vector3 seen = p.transform.position - killer.transform.position;
        // The expected heading is atan2(x, z) in degrees folded into 0 to 360, so an offset of
        // (-1, 0, 0) gives -90 + 360 = 270.
        Assert.Equal((System.MathF.Atan2(seen.x, seen.z) * 180 / System.MathF.PI + 360) % 360, killer.transform.eulerAngles.y, 0);
        Play.Type("wait 60");
        Assert.NotNull(p.Pistol.GetComponent<Rigidbody>());
        Play.Type("wait 80");
        Assert.Equal("ResultScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void Body_Shots_Take_A_Quarter_A_Head_Shot_Kills_And_The_Kill_Gives_Power_Back()
    {
        Player p = Play.Begin();
        p.ui.Player_Hp = 0.5f;
        AI talk = Guard("Guard_Talk");
        Shoot_At(Body("Guard_Talk"));
        // A body shot takes 0.25 from Hp 1, and the head shot then takes a full 1, leaving -0.25.
        Assert.Equal(0.75f, talk.Hp);
        Assert.True(Player_UI.Hit || p.ui.Hit_Img.color.a > 0);
        Play.Type("wait 10");
        Assert.Equal(0.75f, talk.C.material.GetColor("_BaseColor").r, 3);
        Shoot_At(GameObject.Find("Guard_Talk_Head").transform.position);
        Assert.Equal(-0.25f, talk.Hp);
        Play.Type("wait 30");
        Assert.True(Play.Get<AudioSource>("Guard_Talk_Death(Clone)").isPlaying);
        Assert.Null(GameObject.Find("Guard_Talk"));
        Assert.NotNull(GameObject.Find("Guard_Talk_Ragdoll").GetComponent<Rigidbody>());
        GameObject gun = GameObject.Find("Guard_Talk_Gun");
        Assert.True(gun == null || gun.transform.parent.name == "Drops");
        // The kill adds 0.1 to the player's power, 0.5 to 0.6, and the ragdoll is gone within 360
        // more waits.
        Assert.Equal(0.6f, p.ui.Player_Hp, 3);
        Play.Type("wait 360");
        Assert.Null(GameObject.Find("Guard_Talk_Ragdoll"));
        Play.No_Errors();
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(3, false)]
    public void The_Gun_Drops_Only_On_Some_Kills(int seed, bool dropped)
    {
        Play.Begin();
        // Seeding Random fixes the drop roll: seed 2 drops Guard_Talk_Gun and seed 3 does not.
        Random.InitState(seed);
        Play.Aim_At(GameObject.Find("Guard_Talk_Head").transform.position);
        Play.Type("press Mouse0", "wait 60");
        Assert.Null(GameObject.Find("Guard_Talk"));
        Assert.Equal(dropped, GameObject.Find("Guard_Talk_Gun") != null);
    }

    [Fact]
    public void A_Wounded_Patrol_Sparks_At_Half_And_Smokes_At_A_Quarter()
    {
        Play.Begin();
        Enter_East_Room(10);
        AI patrol = Guard("Guard_Patrol");
        Shoot_At(Body("Guard_Patrol"));
        Shoot_At(Body("Guard_Patrol"));
        // Two body shots bring the patrol to 0.5, which starts sparks only; the third brings it to
        // 0.25, and smoke follows within 200 waits.
        Assert.Equal(0.5f, patrol.Hp);
        Assert.True(patrol.Spark.isPlaying);
        Assert.False(patrol.Smoke.isPlaying);
        Shoot_At(Body("Guard_Patrol"));
        Play.Type("wait 200");
        Assert.True(patrol.Smoke.isPlaying);
        Play.No_Errors();
    }

    [Fact]
    public void A_Knife_Takedown_Holds_The_Guard_Plays_Its_Events_And_Frees_The_Player()
    {
        Player p = Play.Begin();
        // A 45 degree turn faces Guard_Talk, and V switches to the knife so the prompt reads On
        // Target.
        Play.Turn(45);
        Play.Type("press V", "wait 30");
        Assert.Equal("On Target", Play.Get<Text>("Press_E").text);
        Play.Type("press E");
        AI talk = Guard("Guard_Talk");
        // During the takedown the guard is held under Enemy_Pos and the player's Rigidbody is
        // kinematic; 100 waits later both are released and the guard is gone.
        Assert.True(talk.Catch && p.Kill.Kill);
        Assert.Equal("Enemy_Pos", talk.transform.parent.name);
        Assert.True(p.GetComponent<Rigidbody>().isKinematic);
        Play.Type("wait 40");
        Assert.True(Play.Get<AudioSource>("Blood_Sound").isPlaying);
        Assert.Equal(1, talk.Ani.GetInteger("Stealth"));
        Play.Type("wait 60");
        Assert.False(p.Kill.Kill);
        Assert.False(p.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(GameObject.Find("Guard_Talk"));
        Play.No_Errors();
    }

    [Fact]
    public void A_Pistol_Takedown_Fires_A_Round()
    {
        Player p = Play.Begin();
        Play.Turn(45);
        // Without V the takedown uses the pistol and spends one round, 9 to 8.
        Play.Type("press E", "wait 100");
        Assert.Equal("8 \\ 18", p.ui.NowBullet.text);
        Assert.Null(GameObject.Find("Guard_Talk"));
    }

    [Fact]
    public void Cameras_Sweep_And_Pause_Spin_And_Blink()
    {
        Play.Begin();
        Transform sweep = Play.Get<CCTV>("CCTV_Sweep").Head, spin = Play.Get<CCTV>("CCTV_Spin").Head;
        GameObject lens = Play.Get<CCTV>("CCTV_Blink").Light_Offset.gameObject;
        float y = spin.localEulerAngles.y;
        bool lit = lens.activeSelf;
        Quaternion before = sweep.localRotation;
        Play.Type("wait 10");
        // The spinning head turns 3 degrees in 10 waits, 0.3 per wait.
        Assert.Equal(y + 3, spin.localEulerAngles.y, 1);
        Assert.NotEqual(before.y, sweep.localRotation.y);
        Play.Type("wait 150");
        Assert.NotEqual(lit, lens.activeSelf);
        float paused = 0;
        // paused counts consecutive waits with an unchanged sweep rotation and resets on any move,
        // so reaching 90 within 200 waits shows the sweep halts for 90 waits.
        for (int i = 0; i < 200 && paused < 90; i++)
        {
            before = sweep.localRotation;
            Play.Type("wait 1");
            paused = before == sweep.localRotation ? paused + 1 : 0;
        }
        Assert.Equal(90, paused);
        Play.No_Errors();
    }

    [Fact]
    public void A_Cameras_Sight_Kills_Like_A_Guards()
    {
        Player p = Play.Begin();
        Play.Type("hold A", "wait 20", "release A", "hold S", "wait 20", "release S", "hold A", "wait 160", "release A", "hold W", "wait 14", "release W", "wait 150");
        Assert.True(p.Dead > 0);
        Assert.Equal(-60, p.Dead_Pos.x);
        Assert.Equal(0.6f, p.Dead_Pos.y, 3);
        Play.No_Errors();
    }

    [Fact]
    public void A_Shot_Out_Camera_Stops_Droops_Sparks_And_Fades()
    {
        Play.Begin();
        CCTV cam = Play.Get<CCTV>("CCTV_Sweep");
        Shoot_At(cam.transform.GetChild(1).GetChild(0).position);
        Assert.True(cam.Off);
        Assert.True(cam.Smoke.isPlaying);
        Assert.True(Play.Get<AudioSource>("CCTV_Audio(Clone)").isPlaying);
        Quaternion head = cam.Head.localRotation;
        Play.Type("wait 100");
        // Once off, the head keeps its rotation, off_Rot droops to 23 degrees and the red channel
        // of renderer C[2] is 0.
        Assert.Equal(head, cam.Head.localRotation);
        Assert.Equal(23, cam.off_Rot.localEulerAngles.x, 1);
        Assert.True(cam.Spark.isPlaying);
        Assert.Equal(0, cam.C[2].material.GetColor("_BaseColor").r);
        Play.No_Errors();
    }

    [Fact]
    public void A_Blinking_Camera_Shot_Out_Droops_Too()
    {
        Play.Begin();
        CCTV cam = Play.Get<CCTV>("CCTV_Blink");
        Play.Turn(-90);
        // After a -90 degree turn the blinking camera is straight ahead, so a shot with no extra
        // aiming hits it.
        Play.Type("press Mouse0", "wait 100");
        Assert.True(cam.Off);
        Assert.Equal(23, cam.off_Rot.localEulerAngles.x, 1);
        Play.No_Errors();
    }

    [Fact]
    public void Firing_On_Stage_2_Sets_The_Alarm_Off_And_The_Player_Dies_Facing_It()
    {
        Player p = Play.Begin();
        // Two rides reach stage 2, where one shot sets the alarm off within 2 waits and the player
        // is dead 5 waits later.
        Play.Ride_Lift();
        Play.Ride_Lift();
        Alarm alarm = p.Map.Ala;
        Play.Type("press Mouse0", "wait 2");
        Assert.True(alarm.Alert);
        Assert.True(alarm.Sound.isPlaying);
        Vector3 circle = alarm.Circle.position;
        Play.Type("wait 5");
        Assert.NotEqual(circle, alarm.Circle.position);
        Assert.Equal(1, p.Dead);
        Play.Type("wait 150");
        Vector3 to = alarm.transform.position - p.transform.position;
        // The yaw must lie between 80 percent of the bearing to the alarm and 40 degrees, so the
        // player has turned toward it.
        Assert.InRange(p.transform.eulerAngles.y, 0.8f * System.MathF.Atan2(to.x, to.z) * 180 / System.MathF.PI, 40);
        Play.Type("wait 60");
        Assert.Equal("ResultScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void Shots_Flicker_The_Lamp_Break_Glass_Burst_The_Pillow_Splinter_Wood_And_Swap_The_Vase()
    {
        Play.Begin();
        Top_Light lamp = Play.Get<Top_Light>("Lamp");
        Shoot_At(lamp.transform.position);
        Assert.True(lamp.Off);
        Assert.True(Play.Get<AudioSource>("Glass_Break").isPlaying);
        Play.Type("wait 20");
        // The shot lamp's light goes black within 20 waits and is yellow again, with Off cleared,
        // 150 waits later.
        Assert.Equal(Color.black, Play.Get<Light>("Lamp_Light").color);
        Play.Type("wait 150");
        Assert.False(lamp.Off);
        Assert.Equal(Color.yellow, Play.Get<Light>("Lamp_Light").color);
        Shoot_At(GameObject.Find("Window").transform.position);
        Assert.NotNull(GameObject.Find("Glass_Shards(Clone)"));
        Shoot_At(GameObject.Find("Pillow").transform.position);
        Assert.NotNull(GameObject.Find("Feathers(Clone)"));
        Shoot_At(GameObject.Find("Crate").transform.position);
        Assert.NotNull(GameObject.Find("Splinters(Clone)"));
        Vector3 vase = GameObject.Find("Vase").transform.position;
        Shoot_At(vase);
        Assert.Null(GameObject.Find("Vase"));
        // Vase_Broken takes the vase's exact position and is removed within 500 waits.
        Assert.Equal(vase, GameObject.Find("Vase_Broken").transform.position);
        Play.Type("wait 500");
        Assert.Null(GameObject.Find("Vase_Broken"));
        Play.No_Errors();
    }
}
