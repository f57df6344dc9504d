using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Stage 0's guards, cameras and shot targets. Wall_East (x = 30) splits the stage: its doorway
/// (z 10 to 30) leads to the east room with the patrolling guard, the seated watcher, the walker
/// that sits and the spinning camera, all out of sight of the spawn. Near the spawn: the talking
/// guard (12, 0, 12), 45 degrees right; the blinking camera (-60, 15.6, 0), 90 degrees left, and
/// the sweeping one 30 further south, both facing west; on Wall_0, seen from the spawn at eye
/// height: the lamp at 15 degrees left, glass 25, pillow 35, wood 45, and the vase 20 right.
/// </summary>
public static class Game_Guards
{
    public static void Build_Stage_0(Transform room, Transform drops)
    {
        Build.Box("Wall_East", room, new Vector3(30, 30, -45), new Vector3(2, 60, 110), 8);
        Build.Box("Wall_East_North", room, new Vector3(30, 30, 45), new Vector3(2, 60, 30), 8);
        Guard("Guard_Talk", room, drops, new Vector3(12, 0, 12), 0, 1, false, new Vector3(12, 0, 12), new Vector3(12, 0, 12));
        Guard("Guard_Patrol", room, drops, new Vector3(150, 0, 0), 0, 0, false, new Vector3(150, 0, 0), new Vector3(150, 0, 40), new Vector3(190, 0, 40));
        Guard("Guard_Watch", room, drops, new Vector3(220, 0, 20), 1, 0, true, new Vector3(220, 0, 20), new Vector3(220, 0, 20));
        Guard("Guard_Sit", room, drops, new Vector3(120, 0, -60), 4, 0, false, new Vector3(120, 0, -60), new Vector3(160, 0, -60), new Vector3(200, 0, -60));
        CCTV("CCTV_Blink", room, new Vector3(-60, 15.6f, 0), -90, 2);
        CCTV("CCTV_Sweep", room, new Vector3(-60, 15.6f, -30), -90, 0);
        CCTV("CCTV_Spin", room, new Vector3(200, 15.6f, -70), 90, 1);
        Lamp(room, Wall_Spot(-15));
        Build.Box("Window", room, Wall_Spot(-25), new Vector3(4, 4, 1), 0, "Glass");
        Build.Box("Pillow", room, Wall_Spot(-35), new Vector3(4, 4, 1), 0, "Pillow");
        Build.Box("Crate", room, Wall_Spot(-45), new Vector3(4, 4, 1), 0, "Wood");
        Transform set = Build.Make("Vase_Set", room).transform;
        Build.Make("Vase_Broken", set).SetActive(false);
        Build.Box("Vase", set, Wall_Spot(20), new Vector3(4, 4, 1), 23);
    }

    /// <summary>
    /// The spot on Wall_0 at eye height that the spawn sees at that many degrees right.
    /// </summary>
    static Vector3 Wall_Spot(float degrees) => new Vector3(58 * (float)System.Math.Tan(degrees * System.Math.PI / 180), 15.6f, 57);

    static void Lamp(Transform room, Vector3 at)
    {
        GameObject lamp = Build.Box("Lamp", room, at, new Vector3(4, 4, 1), 0, "Light");
        lamp.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.yellow);
        Build.Make("Lamp_Light", lamp.transform).AddComponent<Light>().color = Color.yellow;
        lamp.AddComponent<Top_Light>();
    }

    /// <summary>
    /// A guard on layer Scanned_Enemy: body and head on layer Enemy with Auto_Hp, eyes in front
    /// of the head, the ragdoll beside it, and a gun (or with a key card, a card) to drop.
    /// </summary>
    static AI Guard(string name, Transform room, Transform drops, Vector3 at, int sit, int talk, bool card, params Vector3[] way)
    {
        GameObject g = Build.Box(name, room, at, new Vector3(6, 18, 6), 18);
        g.GetComponent<BoxCollider>().center = new Vector3(0, 9, 0);
        Animator ani = g.AddComponent<Animator>();
        Build.Event(ani.runtimeAnimatorController.Add_Clip("Turn", 1, "Idle"), 0.9f, "End_Point_Final");
        ani.runtimeAnimatorController.Start_On("Aim", "Turn", 1);
        Build.Event(ani.runtimeAnimatorController.Add_Clip("Shoot", 1), 0.3f, "Shot");
        ani.runtimeAnimatorController.Start_On("Aim", "Shoot", 2);
        g.AddComponent<NavMeshAgent>().speed = 10;
        AI ai = g.AddComponent<AI>();
        ai.Sit = sit;
        ai.Talk = talk;
        ai.Hp = 1;
        ai.Key_Card = card;
        ai.Ammo = drops;
        ai.EndPos = new Transform[way.Length];
        for (int i = 0; i < way.Length; i++)
        {
            ai.EndPos[i] = Build.Make(name + "_Point_" + i, room, way[i].x, way[i].y, way[i].z).transform;
        }
        GameObject body = Build.Box(name + "_Body", g.transform, new Vector3(0, 7, 0), new Vector3(5, 14, 5), 17);
        body.AddComponent<Auto_Hp>().Hp = ai;
        ai.C = body.GetComponent<Renderer>();
        GameObject head = Build.Box(name + "_Head", g.transform, new Vector3(0, 16, 0), new Vector3(4, 4, 4), 17, "Enemy_Head");
        head.AddComponent<Auto_Hp>().Hp = ai;
        ai.Point_Pos = Build.Make(name + "_Eye", g.transform, 0, 16, 3.5f).transform;
        ai.Point_Pos_2 = Build.Make(name + "_Eye_2", g.transform, 0, 15, 3.5f).transform;
        ai.Audio = Game_Scene.Prefab(name + "_Death");
        ai.Audio.AddComponent<AudioSource>().clip = Build.Clip("Death", 1);
        ai.Dead_T = Build.Box(name + "_Ragdoll", room, at + new Vector3(0, 9, 0), new Vector3(6, 4, 18));
        ai.Dead_T.GetComponent<Renderer>().material.SetFloat("Vector1_7ECF6E17", 0);
        ai.Dead_T.AddComponent<Alpha_Sync>();
        Dead_AI dead = ai.Dead_T.AddComponent<Dead_AI>();
        dead.T = g.transform;
        dead.C = ai.C;
        ai.Dead_T.SetActive(false);
        ai.gun = Build.Box(name + "_Gun", g.transform, new Vector3(3, 8, 0), new Vector3(1, 2, 3), 13, "Ammo").transform;
        ai.gun.gameObject.SetActive(false);
        if (card) ai.Card = Build.Box(name + "_Card", g.transform, new Vector3(-3, 8, 0), new Vector3(1, 1, 0.2f), 0, "Card").transform;
        ai.Spark = Build.Particle(name + "_Spark", g.transform);
        ai.Smoke = Build.Make(name + "_Smoke", g.transform).AddComponent<ParticleSystem>();
        ai.A = new[] { Build.Audio(name + "_Step_0", g.transform, 0.7f), Build.Audio(name + "_Step_1", g.transform, 0.7f) };
        return ai;
    }

    /// <summary>
    /// A camera on layer CCTV: Tail its child, body its grandchild and head its great-grandchild,
    /// all on the mount off_Rot, which droops once the camera is shot out.
    /// </summary>
    static void CCTV(string name, Transform room, Vector3 at, float facing, int mode)
    {
        GameObject o = Build.Make(name, room, at.x, at.y, at.z);
        o.transform.localEulerAngles = new Vector3(0, facing, 0);
        o.AddComponent<AudioSource>().clip = Build.Clip("Servo", 2);
        CCTV c = o.AddComponent<CCTV>();
        c.Invisable = mode;
        GameObject tail = Build.Box("Tail", o.transform, new Vector3(0, 0, -2), new Vector3(1, 1, 2), 10);
        c.off_Rot = Build.Make("Mount", o.transform).transform;
        GameObject body = Build.Box("body", c.off_Rot, Vector3.zero, new Vector3(2, 2, 2), 10);
        c.Head = Build.Make("Head", c.off_Rot).transform;
        GameObject head = Build.Box("head", c.Head, new Vector3(0, 0, 1.5f), new Vector3(1.5f, 1.5f, 1), 10);
        c.Light = Build.Make("Cone", c.Head).transform;
        c.Light_Offset = Build.Make("Lens", c.Head, 0, 0, 2.5f).transform;
        c.Spark = Build.Particle(name + "_Spark", o.transform);
        c.Smoke = Build.Make(name + "_Smoke", o.transform).AddComponent<ParticleSystem>();
        c.C = new[] { tail.GetComponent<Renderer>(), body.GetComponent<Renderer>(), head.GetComponent<Renderer>() };
    }
}
