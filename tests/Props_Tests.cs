/*
 * Exercises stage 0 of GameScene by steering the player with held keys and mouse-axis commands,
 * then pressing E at pickups, doors and the vent. It checks prompts, sounds, animator flags and
 * material colours. Into_Hall and South place the player at fixed spots in the hall, measured from
 * the ammo box, and the order of visits matters because the key reader refuses until the card has
 * been picked up. The drone cases throw it with Q, drive it, jump and hack. The last case checks
 * the decorations and a knife whose target is set by hand.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Stage 0's doors, pickups and vent, the drone and its hacking, and the decorations.
/// </summary>
public class Props_Tests
{
    /// <summary>
    /// Text of the Press_E label. The scripts switch it between prompts such as "Press E" and "Need
    /// KeyCard".
    /// </summary>
    static string Prompt => Play.Get<Text>("Press_E").text;

    /// <summary>
    /// From the spawn into the hall along x = 10, facing east, at z = -30 (the ammo box).
    /// </summary>
    static Player Into_Hall()
    {
        // The hold lengths only reach the ammo box when starting from Begin's spawn, after Begin's
        // 220-wait loading.
        Player p = Play.Begin();
        Play.Type("hold D", "wait 20", "release D", "hold S", "wait 60", "release S");
        Play.Turn(90);
        Play.Type("wait 10");
        return p;
    }

    /// <summary>
    /// Facing east in the hall, moves south by that much, or north when negative.
    /// </summary>
    static void South(int units)
    {
        // Each unit is two waits of the held key. South(25) holds D for 50 waits and South(-15)
        // holds A for 30. South(0) holds A for no waits at all.
        string key = units > 0 ? "D" : "A";
        Play.Type("hold " + key, "wait " + System.Math.Abs(units) * 2, "release " + key, "wait 10");
    }

    [Fact]
    public void Prompts_Show_And_E_Picks_Up_Ammo_And_The_Card_And_Works_The_Key_Reader()
    {
        Player p = Into_Hall();
        Assert.Equal("Press E", Prompt);
        Assert.Equal(1, p.ui.Press_E.color.a);
        Play.Type("press E", "wait 30");
        Assert.Null(GameObject.Find("Ammo_Box"));
        // The ammo count is checked as a range, not a single value. The NowBullet text pairs 9
        // with it, with a backslash between them.
        Assert.InRange(p.ui.Bullet_Lit, 20, 22);
        Assert.Equal("9 \\ " + p.ui.Bullet_Lit, p.ui.NowBullet.text);
        // Twenty-five units south of the ammo box is the key reader. Without the card it shows
        // "Need KeyCard" and plays Lock. The card lies 15 units back north.
        South(25);
        Assert.Equal("Need KeyCard", Prompt);
        Play.Type("press E", "wait 1");
        Assert.True(Play.Get<AudioSource>("Lock").isPlaying);
        South(-15);
        Play.Type("press E", "wait 30");
        Assert.Null(GameObject.Find("Key_Card"));
        South(15);
        Assert.Equal("Press E", Prompt);
        Door door = Play.Get<Door>("Key_door");
        Assert.True(door.Need_Key);
        Play.Type("press E", "wait 1");
        Assert.True(Play.Get<AudioSource>("Unlock").isPlaying);
        Assert.False(door.Need_Key);
        Assert.Equal(Color.green, door.Locked_Color.material.GetColor("_EmissionColor"));
        // Turning another 90 degrees points away from the reader, and the prompt's alpha drops
        // back to 0.
        Play.Turn(90);
        Play.Type("wait 10");
        Assert.Equal(0, p.ui.Press_E.color.a);
        Play.No_Errors();
    }

    [Fact]
    public void Doors_Open_For_The_Player_And_Close_After_Seven_Seconds_A_Key_Door_Locks_Again()
    {
        Into_Hall();
        Door key = Play.Get<Door>("Key_door"), plain = Play.Get<Door>("Door_A");
        Assert.Equal(Color.red, key.Locked_Color.material.GetColor("_EmissionColor"));
        // Positions from the ammo box: the card is at 10, the reader at 25, the key door at 35 and
        // Door_A at 55. Passing the key door while it is locked leaves Open false.
        South(35);
        Assert.False(key.GetComponent<Animator>().GetBool("Open"));
        South(-25);
        Play.Type("press E", "wait 30");
        South(15);
        Play.Type("press E", "wait 1");
        South(10);
        Assert.True(key.GetComponent<Animator>().GetBool("Open"));
        Assert.True(key.A.isPlaying);
        South(20);
        Assert.True(plain.GetComponent<Animator>().GetBool("Open"));
        // Counted from reaching Door_A, the key door has closed and turned red again after 330
        // waits and needs the key once more. The plain door, reached later, closes within 30 more
        // waits and stays keyless.
        Play.Type("wait 330");
        Assert.False(key.GetComponent<Animator>().GetBool("Open"));
        Assert.True(key.Need_Key);
        Assert.Equal(Color.red, key.Locked_Color.material.GetColor("_EmissionColor"));
        Play.Type("wait 30");
        Assert.False(plain.GetComponent<Animator>().GetBool("Open"));
        Assert.False(plain.Need_Key);
        Play.No_Errors();
    }

    [Fact]
    public void E_Opens_The_Vent_And_Both_Parts_Fade_Away()
    {
        Into_Hall();
        // The vent is 40 units south of the ammo box. After E its tag reads Untagged and both it
        // and Vent_Grill carry an Alpha_Sync. The alpha falls below 1 by 340 waits, and by 400
        // GameObject.Find no longer sees either object.
        South(40);
        Assert.Equal("Press E", Prompt);
        Play.Type("press E", "wait 40");
        GameObject vent = GameObject.Find("Vent");
        Assert.Equal("Untagged", vent.tag);
        Assert.NotNull(vent.GetComponent<Alpha_Sync>());
        Assert.NotNull(GameObject.Find("Vent_Grill").GetComponent<Alpha_Sync>());
        Play.Type("wait 300");
        Assert.True(vent.GetComponent<Renderer>().material.GetColor("_BaseColor").a < 1);
        Play.Type("wait 60");
        Assert.Null(GameObject.Find("Vent"));
        Assert.Null(GameObject.Find("Vent_Grill"));
        Play.No_Errors();
    }

    [Fact]
    public void The_Drone_Is_Thrown_Driven_Jumps_Lands_Hacks_The_Lock_And_Comes_Back()
    {
        Player p = Play.Begin();
        // One hundred waits after Q, the drone camera renders instead of the player camera and the
        // hands are hidden.
        Play.Type("press Q", "wait 100");
        Assert.True(ChangeView.Drone);
        Assert.True(p.DroneCam.enabled && !p.PlayerCam.enabled);
        Assert.True(p.DronePanel.activeSelf);
        Assert.False(GameObject.Find("Hands") != null);
        // After 260 more waits the thrown drone is at rest: jump is 0, its speed is under 0.5, and
        // its Hp bar matches ChangeView.DroneHp.
        Play.Type("wait 260");
        Hero hero = Play.Get<Hero>("Drone");
        Assert.Equal(0, hero.jump);
        Assert.InRange(hero.GetComponent<Rigidbody>().velocity.magnitude, 0, 0.5f);
        Assert.Equal(ChangeView.DroneHp, hero.Hp.fillAmount, 3);
        Assert.Equal("Hold E", hero.Press.text);
        Assert.StartsWith("00 : 00 :", hero.RecTime.text);
        // Holding E for 150 waits fills the hack and unlocks Lock_door.
        Play.Type("hold E", "wait 150", "release E", "wait 1");
        Assert.Equal("Complete", hero.Hack_T.text);
        Assert.False(Play.Get<Door>("Lock_door").Locked);
        Play.Type("hold S", "wait 20", "release S");
        Assert.Equal(49, hero.transform.position.z, 0);
        // Play.Turn sends degrees / 10 for 10 waits, so an axis value of 9 for 10 waits gives 90
        // degrees of yaw.
        Play.Type("axis Mouse X 9", "wait 10", "axis Mouse X 0", "wait 1");
        Assert.Equal(90, hero.transform.eulerAngles.y, 1);
        // The camera is pitched up before the jump. The jump then sets jump to 2 and lifts the
        // drone above y = 2.
        Play.Type("axis Mouse Y 1", "wait 10", "axis Mouse Y 0", "hold W", "press Space", "release W", "wait 10");
        Assert.Equal(2, hero.jump);
        Assert.True(hero.transform.position.y > 2);
        // Polls one wait at a time, up to 300, until jump leaves 2. The landing checks therefore
        // run as soon as the drone touches down, whatever the flight time.
        for (int i = 0; i < 300 && hero.jump == 2; i++)
        {
            Play.Type("wait 1");
        }
        Assert.Equal(0, hero.jump);
        Assert.True(Play.Get<AudioSource>("Drone_Land").isPlaying);
        Assert.True(hero.Hp.fillAmount < 1);
        // After 120 waits the recalled drone is inactive under Drone_Holder, ChangeView.Change is
        // back at 0, and the player camera and hands are restored.
        Play.Type("press Q", "wait 120");
        Assert.False(ChangeView.Drone);
        Assert.Equal(0, ChangeView.Change);
        Assert.Equal("Drone_Holder", hero.transform.parent.name);
        Assert.False(hero.gameObject.activeSelf);
        Assert.True(p.PlayerCam.enabled && GameObject.Find("Hands") != null);
        Play.No_Errors();
    }

    [Fact]
    public void Letting_Go_Of_E_Before_The_Bar_Is_Full_Leaves_The_Lock_Shut()
    {
        Play.Begin();
        // E is held for 100 waits, short of the 150 that complete a hack. After release the Hack_I
        // bar returns to 0 and the lock stays shut.
        Play.Type("press Q", "wait 360", "hold E", "wait 100", "release E", "wait 5");
        Hero hero = Play.Get<Hero>("Drone");
        Assert.Equal(0, hero.Hack_I.fillAmount);
        Assert.True(Play.Get<Door>("Lock_door").Locked);
    }

    [Fact]
    public void A_Flat_Jump_Never_Lands_And_An_Empty_Battery_Ends_Control()
    {
        Play.Begin();
        // This is set after Begin because Play.Start restores DroneHp to 1. A low value lets the
        // battery run out during the case.
        ChangeView.DroneHp = 0.05f;
        // An axis value of -9 for 10 waits turns the drone 90 degrees the other way. Jumping
        // without pitching up leaves jump at 0, so no landing sound plays.
        Play.Type("press Q", "wait 400", "axis Mouse X -9", "wait 10", "axis Mouse X 0", "press Space", "wait 60");
        Hero hero = Play.Get<Hero>("Drone");
        Assert.Equal(0, hero.jump);
        Assert.True(hero.transform.position.x < -30);
        Assert.False(Play.Get<AudioSource>("Drone_Land").isPlaying);
        Play.Type("wait 150");
        Assert.Equal(0, ChangeView.DroneHp);
        Vector3 at = hero.transform.position;
        Play.Type("hold S", "wait 20", "release S");
        // With DroneHp at 0, holding S no longer moves the drone and the No_Battery text becomes
        // visible. Q still recalls the drone.
        Assert.Equal(at, hero.transform.position);
        Assert.True(Play.Get<Text>("No_Battery").color.a > 0);
        Play.Type("press Q", "wait 60");
        Assert.False(ChangeView.Drone);
        Play.No_Errors();
    }

    [Fact]
    public void The_Decorations_Move_Chart_Bars_Move_Bars_Screen_Noise_Hologram_And_A_Thrown_Knife()
    {
        Play.Begin();
        Play.Type("hold Tab", "wait 20");
        Assert.True(Play.Get<Image>("Chart_Bar_0").fillAmount > 0 || Play.Get<Image>("Chart_Bar_1").fillAmount > 0);
        // After 20 waits with Tab held, Map_Piece reads 19 degrees of yaw to the nearest degree.
        Assert.Equal(19, GameObject.Find("Map_Piece").transform.eulerAngles.y, 0);
        Play.Type("release Tab", "hold W", "wait 20", "release W");
        Image deco = Play.Get<Image>("Deco_0");
        Assert.True(deco.fillAmount > 0);
        Play.Type("wait 100");
        Assert.Equal(0, deco.fillAmount);
        Assert.Equal(2, Play.Get<Animator>("Hologram").GetInteger("n"));
        Knife knife = Play.Get<Knife>("Thrown_Knife");
        // The target and Done flag are set directly so the knife flies 40 units along z. Ten waits
        // later it sits exactly on the target; it is still present 340 waits after that and gone
        // 20 waits later.
        knife.Target_Pos = knife.transform.position + new Vector3(0, 0, 40);
        knife.Done = false;
        Play.Type("wait 10");
        Assert.Equal(knife.Target_Pos, knife.transform.position);
        Play.Type("wait 340");
        Assert.NotNull(GameObject.Find("Thrown_Knife"));
        Play.Type("wait 20");
        Assert.Null(GameObject.Find("Thrown_Knife"));
        Play.Type("press Q", "wait 200");
        // The Noise material's texture offset moves while the drone view is active and returns to
        // 0 once the drone is recalled.
        Material noise = Play.Get<Image>("Noise").material;
        Assert.NotEqual(0, noise.mainTextureOffset.y);
        Play.Type("press Q", "wait 120");
        Assert.Equal(0, noise.mainTextureOffset.y);
        Play.No_Errors();
    }
}
