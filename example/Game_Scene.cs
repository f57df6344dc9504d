/*
 * Builds the whole game scene in a fixed order: canvas and menu, map, seven inactive stages, the
 * alarm, stage 0's guards, sounds, HUD, player, ending and props. Later steps reach earlier
 * objects by child index, so a stage's children must stay Floor, Lift, Room, Spawn, and the
 * pistol's Bullet_Text must stay its fifth child. The props come last because they read the
 * player's pistol and HUD, so those must already be set. The Stages array keeps each stage's root
 * for code outside this class.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// GameScene: 7 stages under StartPos, 1000 apart on x. In each, the player spawns at (0, 8.7, 0)
/// facing +z; the lift's button (tag Up) is 12 behind, at eye height; a wall stands 60 ahead.
/// The alarm is in stage 2; the ending's box and terminal (tag Ending, 12 ahead) in stage 6.
/// </summary>
public static class Game_Scene
{
    /// <summary>
    /// Indexed by stage number, from 0 to 6.
    /// </summary>
    public static Transform[] Stages;

    public static void Build_Scene()
    {
        GameObject canvas = Build.Ui("Canvas", null);
        Option op = Game_Hud.Build_Menu(canvas.transform);
        Player_Map map = Build.Make("Map").AddComponent<Player_Map>();
        map.tag = "Finish";
        map.StartPos = Build.Make("StartPos").transform;
        Stages = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            // Stage i sits at x = i * 1000 under StartPos: stage 2 is at x = 2000.
            Stages[i] = Stage(i, map.StartPos);
        }
        // GetChild(2) is the stage's Room, because Stage adds Floor, Lift, Room and Spawn in that
        // order.
        map.Ala = Alarm(Stages[2]);
        // The Room index is read before Drops is added, and Drops becomes child 4 anyway, so the
        // index doesn't shift.
        Game_Guards.Build_Stage_0(Stages[0].GetChild(2), Build.Make("Drops", Stages[0]).transform);
        Sound sound = Sounds();
        // Scripts start in the order their objects were made: the map and the HUD before the player.
        Player_UI ui = Game_Hud.Build_Hud(canvas.transform, op);
        GameObject p = Build.Make("Player");
        p.tag = "Player";
        // Layer 14 is Player in the Commands layer table.
        p.layer = 14;
        Player player = Player_Object(p, sound);
        map.Player = p.transform;
        player.Map = map;
        player.ui = ui;
        ui.GunAni = player.Pistol.GetComponent<Animator>();
        // Child 4 is Bullet_Text, after RayOffset, Cartridge_Out, Magazine_Parent and
        // Magazine_Parent_Before. The other objects that Pistol makes sit at the root or under
        // Magazine_Parent.
        ui.Bullet_Text = player.Pistol.transform.GetChild(4).GetComponent<TextMesh>();
        player.Panel = Build.Image("Fade_Panel", Build.Ui("Fade", canvas.transform).transform, Color.black);
        player.ending = Ending(Stages[6], canvas.transform);
        // Must follow the ui assignment, because Build_Props reads player.ui and player.ui.op.Aim.
        Game_Props.Build_Props(Stages[0].GetChild(2), player, sound, canvas.transform);
    }

    static Transform Stage(int i, Transform start)
    {
        // y and z default to 0, so only x is offset.
        Transform stage = Build.Make("Stage_" + i, start, i * 1000).transform;
        GameObject floor = Build.Make("Floor", stage);
        floor.tag = "Ground";
        BoxCollider f = floor.AddComponent<BoxCollider>();
        // A 2-high box centred at -1 puts the floor's top surface at y 0, spanning 600 by 600.
        f.center = new Vector3(0, -1, 0);
        f.size = new Vector3(600, 2, 600);
        floor.AddComponent<Renderer>();
        Lift(i, stage);
        Transform room = Build.Make("Room", stage).transform;
        // The wall spans x -300 to 300, stands 60 high at z 60 and is on layer 8, Wall.
        Build.Box("Wall_" + i, room, new Vector3(0, 30, 60), new Vector3(600, 60, 2), 8);
        Build.Make("Spawn_Point", Build.Make("Spawn", stage).transform, 0, 8.7f, 0);
        // Every stage starts inactive.
        stage.gameObject.SetActive(false);
        return stage;
    }

    /// <summary>
    /// The lift: Animator and Door (Up) on the root, the button tagged Up its great-grandchild.
    /// </summary>
    static void Lift(int i, Transform stage)
    {
        // The lift sits 15 behind the spawn, and its button at local z 3 ends up 12 behind it.
        GameObject lift = Build.Make("Lift_" + i, stage, 0, 0, -15);
        lift.AddComponent<Animator>();
        Door door = lift.AddComponent<Door>();
        door.Up = true;
        door.A = lift.AddComponent<AudioSource>();
        door.A.clip = Build.Clip("Lift", 2);
        // The stage-number text floats 20 above the lift.
        door.Stage = Build.Make("Lift_Number_" + i, lift.transform, 0, 20, 0).AddComponent<TextMesh>();
        Transform frame = Build.Make("Frame", Build.Make("Panel", lift.transform).transform).transform;
        // The button's path is lift, Panel, Frame, button.
        Build.Box("Lift_Button_" + i, frame, new Vector3(0, 15.6f, 3), new Vector3(3, 3, 1), 0, "Up");
    }

    static Alarm Alarm(Transform stage)
    {
        // The alarm goes into the stage's Room at (40, 30, 50).
        Alarm a = Build.Make("Alarm", stage.GetChild(2), 40, 30, 50).AddComponent<Alarm>();
        a.Circle = Build.Make("Alarm_Circle", a.transform).transform;
        a.Stick = Build.Make("Alarm_Stick", a.transform).transform;
        a.Sound = a.gameObject.AddComponent<AudioSource>();
        a.Sound.clip = Build.Clip("Siren", 5);
        return a;
    }

    /// <summary>
    /// Sound's children in enum order: 13 effects, 2 positional, 5 drone; S the 4 tracks.
    /// </summary>
    static Sound Sounds()
    {
        // Child order follows this list, so inserting a name shifts the index of every sound after
        // it.
        Sound s = Build.Make("Sound").AddComponent<Sound>();
        string[] names =
        {
            "Walk_0", "Walk_1", "Fire", "Reload_Out", "Reload_In", "Reloading", "Low_Power", "Unlock", "Lock", "Sit", "Crouch", "Get_Up", "Pick",
            "Glass_Break", "Metal_Hit", "Drone_Forward", "Drone_Backward", "Drone_Jump", "Drone_Land", "Drone_Hacking"
        };
        foreach (string n in names)
        {
            Build.Audio(n, s.transform, 0.5f);
        }
        // Music and Before_Sounds sit at the root, not under Sound.
        s.S = Build.Make("Music").transform;
        for (int i = 0; i < 4; i++)
        {
            Build.Audio("Music_" + i, s.S, 60);
        }
        Transform before = Build.Make("Before_Sounds").transform;
        // Ten 0.3-second sources, Before_0 to Before_9.
        s.Before_Play = new AudioSource[10];
        for (int i = 0; i < 10; i++)
        {
            s.Before_Play[i] = Build.Audio("Before_" + i, before, 0.3f);
        }
        return s;
    }

    static Player Player_Object(GameObject p, Sound sound)
    {
        Rigidbody r = p.AddComponent<Rigidbody>();
        BoxCollider box = p.AddComponent<BoxCollider>();
        // The box is moved 3 forward and 0.4 up from the player's origin.
        box.center = new Vector3(0, 0.4f, 3);
        box.size = new Vector3(6, 18, 6);
        Animator ani = p.AddComponent<Animator>();
        Player_Clips(ani.runtimeAnimatorController);
        Stealth kill = p.AddComponent<Stealth>();
        // The spot is 8 ahead of the player and 8.6 below it.
        kill.Enemy_Pos = Build.Make("Enemy_Pos", p.transform, 0, -8.6f, 8).transform;
        kill.P = Build.Particle("Blood", p.transform);
        Player player = p.AddComponent<Player>();
        player.Audio = sound;
        // With the player at the spawn's 8.7, the camera on Offset ends up at 15.7, near the 15.6
        // used for eye-height props.
        player.Offset = Build.Make("Offset", p.transform, 0, 7, 0).transform;
        GameObject cam = Build.Make("Player_Camera", player.Offset);
        cam.tag = "MainCamera";
        player.PlayerCam = cam.AddComponent<Camera>();
        PostProcessVolume vol = cam.AddComponent<PostProcessVolume>();
        vol.profile = new PostProcessProfile();
        // The player's vignette is set to 0.4. The drone's vignette keeps its default.
        vol.profile.AddSettings<Vignette>().intensity.value = 0.4f;
        cam.AddComponent<AudioListener>();
        Transform hands = Build.Make("Hands", cam.transform).transform;
        player.Pistol = Pistol(hands, sound, player);
        // The knife shares the pistol's spot in the hands, with its collider off, and starts
        // hidden.
        player.Knife = Build.Make("Knife", hands, 1.5f, -2, 3);
        player.Knife.AddComponent<BoxCollider>().enabled = false;
        player.Knife.SetActive(false);
        return player;
    }

    /// <summary>
    /// The Player rows of DESIGN.md's animation events.
    /// </summary>
    static void Player_Clips(RuntimeAnimatorController c)
    {
        // Load plays first, lasts 4.2 seconds and then goes to Idle.
        c.Entry = "Load";
        AnimationClip load = c.Add_Clip("Load", 4.2f, "Idle");
        // Before_Play runs with 0 to 9 at 0.2, 0.5 and so on up to 2.9 seconds, then with 10 at
        // 3.2 and 11 at 4.
        for (int i = 0; i < 10; i++)
        {
            Build.Event(load, 0.2f + i * 0.3f, "Before_Play", i);
        }
        Build.Event(load, 3.2f, "Before_Play", 10);
        Build.Event(load, 4, "Before_Play", 11);
        Clip(c, "Shot", 0.3f, "Shot", "GunAni");
        Clip(c, "Reload", 2, "Reload", "Magazine_Out", "Reload", "ChangeMagazine", "Reloading", "SetParent");
        Clip(c, "Get", 0.6f, "Get", "Destroy_Ammo");
        Clip(c, "Change", 0.5f, "Change", "Change_Weapon");
        Clip(c, "Dead", 2, "Dead", "End", "End_2");
        Clip(c, "Drone", 1, "Drone_Throw", "Drone", "Throw");
        Clip(c, "Stealth", 2, "Stealth_Knife", "Start_Stealth", "Stealth_Ai_Ani", "Stealth_Hp", "Stealth_Dead");
        // No start is given here. The next line ties parameter value 2 to the pistol version,
        // while Stealth_Knife is started by the Stealth parameter as a trigger or at 1.
        Clip(c, null, 2, "Stealth_Pistol", "Start_Stealth", "Stealth_Ai_Ani", "GunAni", "Stealth_Hp", "Stealth_Dead");
        c.Start_On("Stealth", "Stealth_Pistol", 2);
    }

    /// <summary>
    /// A clip started by the trigger (or parameter = 1) with its events spread evenly over it,
    /// followed by Idle; Dead holds, since Player sets its trigger until Dead plays.
    /// </summary>
    public static void Clip(RuntimeAnimatorController c, string start, float length, string name, params string[] events)
    {
        // Every clip except Dead goes to Idle when it ends.
        AnimationClip clip = c.Add_Clip(name, length, name == "Dead" ? null : "Idle");
        for (int i = 0; i < events.Length; i++)
        {
            // Each event sits at the middle of an equal slice. A 2-second clip with 4 events fires
            // at 0.25, 0.75, 1.25 and 1.75 seconds.
            Build.Event(clip, length * (i + 0.5f) / events.Length, events[i]);
        }
        // With a null start the clip gets no starter here.
        if (start != null) c.Start_On(start, name);
    }

    static GameObject Pistol(Transform hands, Sound sound, Player player)
    {
        GameObject pistol = Build.Make("Pistol", hands, 1.5f, -2, 3);
        pistol.layer = 15;
        // Layer 15 is Gun. The collider starts off.
        pistol.AddComponent<BoxCollider>().enabled = false;
        Animator ani = pistol.AddComponent<Animator>();
        Clip(ani.runtimeAnimatorController, "Shot", 0.25f, "Shot", "isShot", "CreateCartridge");
        ani.runtimeAnimatorController.Add_Clip("Cant_Shot", 0.5f);
        // A Bullet value of 0 plays Cant_Shot.
        ani.runtimeAnimatorController.Start_On("Bullet", "Cant_Shot", 0);
        Clip(ani.runtimeAnimatorController, "Reload", 1, "Reload");
        Gun gun = pistol.AddComponent<Gun>();
        gun.Audio = sound;
        // (-1.5, 2, -3) cancels the pistol's own offset of (1.5, -2, 3), and there is no rotation,
        // so the ray starts at the hands' origin.
        gun.RayOffset = Build.Make("RayOffset", pistol.transform, -1.5f, 2, -3).transform;
        gun.CartridgeParent = Build.Make("Cartridge_Out", pistol.transform, 0.5f, 0.5f, 0).transform;
        // The spent cartridges and the effects go to root objects, not under the pistol.
        gun.CartridgeNextParent = Build.Make("Cartridges").transform;
        gun.SparkParent = Build.Make("Effects").transform;
        gun.Cartridge = Prefab("Cartridge");
        gun.Cartridge.AddComponent<Rigidbody>();
        BoxCollider shell = gun.Cartridge.AddComponent<BoxCollider>();
        shell.isTrigger = true;
        shell.size = new Vector3(0.2f, 0.2f, 0.5f);
        gun.Cartridge.AddComponent<Cartridge>();
        gun.Spark = Effect("Spark");
        gun.Bullet_Hole = Prefab("Bullet_Hole");
        gun.Bullet_Hole.AddComponent<Renderer>();
        gun.Glass = Effect("Glass_Shards");
        gun.Feather = Effect("Feathers");
        gun.Wood = Effect("Splinters");
        gun.CCTV_Audio = Prefab("CCTV_Audio");
        gun.CCTV_Audio.AddComponent<AudioSource>().clip = Build.Clip("CCTV_Break", 1);
        player.Magazine_Parent = Build.Make("Magazine_Parent", pistol.transform, 0, -0.5f, 0);
        Build.Make("Magazine", player.Magazine_Parent.transform);
        player.Magazine_Parent_Before = Build.Make("Magazine_Parent_Before", pistol.transform, 0, -1.5f, 0);
        player.Magazine_Trash_Can = Build.Make("Magazine_Trash_Can");
        player.Magazine_Ori = Prefab("Magazine");
        Build.Make("Bullet_Text", pistol.transform).AddComponent<TextMesh>();
        return pistol;
    }

    /// <summary>
    /// Builds a root object and returns what Engine.Prefab makes of it.
    /// </summary>
    public static GameObject Prefab(string name) => Engine.Prefab(Build.Make(name));

    static GameObject Effect(string name)
    {
        // The ParticleSystem is added to the object that Prefab returns.
        GameObject o = Prefab(name);
        o.AddComponent<ParticleSystem>();
        return o;
    }

    /// <summary>
    /// The last stage's box (dropping from 60 to 24.4) and terminal, the camera's spots and the
    /// ending's texts.
    /// </summary>
    static Ending Ending(Transform stage, Transform canvas)
    {
        Ending e = Build.Make("Ending").AddComponent<Ending>();
        Transform room = stage.GetChild(2);
        // The box starts 60 up, in front of the terminal at z 30.
        e.Box = Build.Make("Box", room, 0, 60, 30).transform;
        GameObject terminal = Build.Box("Terminal", room, new Vector3(0, 15.6f, 12), new Vector3(4, 4, 1), 0, "Ending");
        e.T = Build.Make("Terminal_Text", terminal.transform).AddComponent<TextMesh>();
        // The target and the position start at the same spot, 8 ahead of the spawn at eye height.
        e.target = Build.Make("Camera_Target", room, 0, 15.6f, 8).transform;
        e.Pos = Build.Make("Camera_Pos", room, 0, 15.6f, 8).transform;
        e.A = e.gameObject.AddComponent<AudioSource>();
        e.A.clip = Build.Clip("Box", 1);
        e.Type_A = new AudioSource[3];
        for (int i = 0; i < 3; i++)
        {
            e.Type_A[i] = Build.Audio("Type_" + i, e.transform, 0.1f);
        }
        // The image starts at alpha 0, with black text as its child.
        e.I = Build.Image("Ending_Image", canvas, Build.Alpha(Color.white, 0));
        e.tex = Build.Text("Ending_Text", e.I.transform, "", Color.black);
        return e;
    }
}
