using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Stage 0's doors, pickups and vent, the drone, and the decorations. From the spawn, 10 right
/// (D) and south (S) runs a hall along x = 10; facing east (turn 90) from it, 12 ahead at eye
/// height: the ammo box at z -30, the key card at -40, the key door's reader at -55 and the
/// vent at -70. The key door's trigger crosses the hall at z -60, a plain door's at -80. The
/// locked door is in Wall_0 straight ahead of the spawn, its lock low on the wall, where the
/// thrown drone lands.
/// </summary>
public static class Game_Props
{
    public static void Build_Props(Transform room, Player player, Sound sound, Transform canvas)
    {
        Build.Box("Ammo_Box", room, new Vector3(22, 15.6f, -30), new Vector3(3, 3, 3), 13, "Ammo");
        Build.Box("Key_Card", room, new Vector3(22, 15.6f, -40), new Vector3(1, 2, 2), 0, "Card");
        Door key_door = Door("Key_door", room, new Vector3(10, 9, -60), false, true);
        Build.Box("Key_Reader", key_door.transform, new Vector3(12, 6.6f, 5), new Vector3(1, 2, 2), 0, "Key");
        Door("Door_A", room, new Vector3(10, 9, -80), false, false);
        Door lock_door = Door("Lock_door", room, new Vector3(0, 9, 55), true, false);
        GameObject lock_box = Build.Box("Lock", lock_door.transform, new Vector3(0, -7, 4), new Vector3(2, 2, 0.4f), 20);
        lock_box.GetComponent<BoxCollider>().isTrigger = true;
        Vent(room);
        Drone(player, sound, canvas);
        Decorations(room, player.ui, canvas);
    }

    /// <summary>
    /// A door: its trigger volume, the two lamps, a sound; Locked waits for a hack, Need_Key for
    /// the card.
    /// </summary>
    static Door Door(string name, Transform room, Vector3 at, bool locked, bool key)
    {
        GameObject o = Build.Make(name, room, at.x, at.y, at.z);
        o.layer = 16;
        BoxCollider trigger = o.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(20, 18, 4);
        o.AddComponent<Animator>();
        Door d = o.AddComponent<Door>();
        d.Locked = locked;
        d.Need_Key = key;
        d.A = o.AddComponent<AudioSource>();
        d.A.clip = Build.Clip("Door", 1);
        d.Locked_Color = Build.Make(name + "_Lamp_In", o.transform, -6, 6, -2).AddComponent<Renderer>();
        d.other_Locked_Color = Build.Make(name + "_Lamp_Out", o.transform, -6, 6, 2).AddComponent<Renderer>();
        d.Locked_Color.material.SetColor("_EmissionColor", Color.green);
        d.other_Locked_Color.material.SetColor("_EmissionColor", Color.green);
        return d;
    }

    static void Vent(Transform room)
    {
        GameObject vent = Build.Box("Vent", room, new Vector3(22, 15.6f, -70), new Vector3(1, 4, 4), 0, "Vent");
        Animator ani = vent.AddComponent<Animator>();
        Game_Scene.Clip(ani.runtimeAnimatorController, "Open", 1, "Open", "Add");
        vent.AddComponent<Vent>();
        Build.Make("Vent_Grill", vent.transform, 1, 0, 0).AddComponent<Renderer>().material.SetColor("_BaseColor", Color.white);
    }

    /// <summary>
    /// DroneObj: 0 the world parent, 1 the drone (a trigger until its view is on), 2 its holder
    /// on the player; the drone's camera; DronePanel with Hero's UI and the screen noise.
    /// </summary>
    static void Drone(Player player, Sound sound, Transform canvas)
    {
        Transform holder = Build.Make("Drone_Holder", player.transform, 0, 2, 3).transform;
        GameObject d = Build.Make("Drone", holder);
        Rigidbody r = d.AddComponent<Rigidbody>();
        r.useGravity = false;
        BoxCollider box = d.AddComponent<BoxCollider>();
        box.size = new Vector3(2, 1, 3);
        box.isTrigger = true;
        Hero hero = d.AddComponent<Hero>();
        hero.Audio = sound;
        hero.Wheel = Build.Make("Wheel", d.transform).transform;
        hero.Offset = Build.Make("Drone_Offset", d.transform, 0, 0.5f, 1).transform;
        GameObject cam = Build.Make("Drone_Camera", hero.Offset);
        player.DroneCam = cam.AddComponent<Camera>();
        player.DroneCam.enabled = false;
        PostProcessVolume vol = cam.AddComponent<PostProcessVolume>();
        vol.profile = new PostProcessProfile();
        vol.profile.AddSettings<Vignette>();
        vol.enabled = false;
        cam.AddComponent<AudioListener>().enabled = false;
        CapsuleCollider bumper = Build.Make("Bumper", Build.Make("Chassis", d.transform).transform).AddComponent<CapsuleCollider>();
        bumper.isTrigger = true;
        d.SetActive(false);
        player.DroneObj = new[] { Build.Make("Drone_World").transform, d.transform, holder };
        player.Ori_Obj = new[] { player.Pistol.transform.parent.gameObject, player.ui.op.Aim };
        GameObject panel = Build.Ui("Drone_Panel", canvas);
        player.DronePanel = panel;
        Transform p = panel.transform;
        Image noise = Build.Image("Noise", p, Color.white);
        noise.material = new Material((Shader)null);
        noise.gameObject.AddComponent<Drone_Noise>().scrollSpeed = 0.5f;
        hero.Rec = Build.Text("Rec", p, "REC", Color.red).gameObject;
        hero.RecTime = Build.Text("Rec_Time", p, "", Color.white);
        hero.Hp = Build.Image("Battery", p, Color.white, 0);
        Image jump = Build.Image("Jump_Frame", p, Color.white);
        hero.JumpCool = Build.Image("Jump_Cool", jump.transform, Color.white);
        jump.gameObject.SetActive(false);
        hero.Hack_I = Build.Image("Hack_Bar", Build.Image("Hack_Frame", p, Build.Alpha(Color.white, 0)).transform, Build.Alpha(Color.green, 0), 0);
        hero.Hack_T = Build.Text("Hack_Text", p, "", Build.Alpha(Color.green, 0));
        hero.Press = Build.Text("Drone_Press", p, "", Build.Alpha(Color.white, 0));
        hero.Panel = Build.Image("Drone_Fade", p, Color.black);
        Build.Text("No_Battery", hero.Panel.transform, "NO BATTERY", Build.Alpha(Color.white, 0));
        panel.SetActive(false);
    }

    /// <summary>
    /// The Tab map's chart bars and spinning pieces, the HUD's move bars, a hologram and a
    /// knife that is only thrown when something sets its target.
    /// </summary>
    static void Decorations(Transform room, Player_UI ui, Transform canvas)
    {
        Chart chart = Build.Ui("Chart", ui.Tap.transform).AddComponent<Chart>();
        chart.I = new[] { Build.Image("Chart_Bar_0", chart.transform, Color.green, 0), Build.Image("Chart_Bar_1", chart.transform, Color.green, 0) };
        chart.Map = new[] { Build.Make("Map_Piece", chart.transform).transform };
        for (int i = 0; i < 2; i++)
        {
            Build.Image("Deco_" + i, ui.transform, Color.white, 0).gameObject.AddComponent<Deco>();
        }
        GameObject holo = Build.Make("Hologram", room, -20, 10, -40);
        holo.AddComponent<Animator>();
        holo.AddComponent<Hologram>().n = 2;
        Build.Make("Thrown_Knife", room, -20, 2, -60).AddComponent<Knife>();
    }
}
