/*
 * Drives GameScene end to end: each test starts the scene through Play, feeds scripted input lines
 * such as "hold W", "wait 20" or "click Resume" to Play.Type, then asserts on positions, HUD
 * texts, audio sources, animator integers and the scene name. All tests but the first use
 * Play.Begin, which returns the Player whose ui and Map fields expose HUD and stage state. Static
 * flags such as ChangeView.Pause and Application.Has_Quit are read directly, and some tests first
 * write Player_Hp or Bullet_Lit to set up a case.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// GameScene: the player, HUD, stages, Escape menu and ending, played from the spawn.
/// </summary>
public class Game_Tests
{
    /// <summary>
    /// HUD checks compare whole strings, so in "9 \\ 18" the C# escape yields a single backslash
    /// between the magazine and reserve counts.
    /// </summary>
    static string Text(string name) => Play.Get<Text>(name).text;

    [Fact]
    public void The_Level_Starts_After_Loading_At_Stage_0_With_Mission_Ammo_And_Number()
    {
        Play.Start("GameScene");
        // The waits add up: at 150 the overlay reads L O A D I N G with Before_9 playing, 20 later
        // C O M P L E T E, and 40 after that the overlay is gone.
        Play.Type("wait 150");
        Assert.Equal("L O A D I N G", Text("Loading_Text"));
        Assert.True(Play.Get<AudioSource>("Before_9").isPlaying);
        Play.Type("wait 20");
        Assert.Equal("C O M P L E T E", Text("Loading_Text"));
        Play.Type("wait 40");
        Assert.Null(GameObject.Find("Loading_Overlay"));
        Assert.True(Player_UI.Loading_done);
        Play.Near(new Vector3(0, 8.6f, 0), GameObject.Find("Player").transform.position);
        Assert.Equal("CHAPTER\n\nDO YOUR BEST", Text("Mission"));
        // A full start is 9 rounds in the magazine and 18 in reserve.
        Assert.Equal("9 \\ 18", Text("Bullet_Count"));
        Assert.Equal("No." + VALUE.Number, Text("Number"));
        Play.No_Errors();
    }

    [Fact]
    public void Walk_Look_Run_And_Crouch()
    {
        Player p = Play.Begin();
        Play.Type("hold W", "wait 1");
        Assert.True(Play.Get<AudioSource>("Walk_0").isPlaying || Play.Get<AudioSource>("Walk_1").isPlaying);
        Play.Type("wait 49");
        // Fifty waits of W reach z = 25, so walking covers 0.5 units per wait; twenty waits with
        // Shift then add about 20 more, roughly double that rate.
        Assert.Equal(25, p.transform.position.z, 0);
        Play.Type("hold LeftShift", "wait 20", "release LeftShift", "release W", "wait 1");
        Assert.InRange(p.transform.position.z, 44, 46);
        Play.Turn(90);
        Assert.Equal(90, p.transform.eulerAngles.y, 1);
        Play.Type("axis Mouse Y -2", "wait 10", "axis Mouse Y 0");
        // A quaternion x above 0.1 means the view offset pitched down by more than about 11.5
        // degrees, since 2 × asin 0.1 is about 11.5.
        Assert.True(p.Offset.localRotation.x > 0.1f);
        Play.Type("press C", "wait 20");
        // Crouching lowers the collider from 18 to 10, sets the vignette to 0.6 (0.4 once standing
        // again) and hides reticle Aim_0 by zeroing its alpha.
        Assert.Equal(10, p.GetComponent<BoxCollider>().size.y);
        Assert.True(Play.Get<AudioSource>("Sit").isPlaying);
        Assert.Equal(0.6f, Play.Get<PostProcessVolume>("Player_Camera").profile.GetSetting<Vignette>().intensity.value, 3);
        Assert.Equal(0, Play.Get<Image>("Aim_0").color.a);
        Play.Type("hold D", "wait 50", "release D");
        // After the 90 degree turn D moves the player along minus z; 50 crouched waits cover about
        // 10 units, 0.2 per wait against 0.5 upright.
        Assert.InRange(p.transform.position.z, 34, 36);
        Play.Type("press C", "wait 20");
        Assert.Equal(18, p.GetComponent<BoxCollider>().size.y);
        Assert.Equal(0.4f, Play.Get<PostProcessVolume>("Player_Camera").profile.GetSetting<Vignette>().intensity.value, 3);
        Assert.Equal(8.6f, p.transform.position.y, 1);
        Play.No_Errors();
    }

    [Fact]
    public void V_Switches_Knife_And_Pistol_And_Steps_The_Icons()
    {
        Player p = Play.Begin();
        Play.Type("press V", "wait 30");
        Assert.True(p.Knife.activeSelf);
        Assert.False(p.Pistol.activeSelf);
        // Each V press advances both Change integers by 2, so the second press reads (4, 3); child
        // 1 of Change_Image names the weapon now in hand.
        Assert.Equal((2, 1), (p.ui.Knife.GetInteger("Change"), p.ui.Pistol.GetInteger("Change")));
        Assert.Equal("Knife_Icon", p.ui.Change_Image.GetChild(1).name);
        Play.Type("press V", "wait 30");
        Assert.True(p.Pistol.activeSelf);
        Assert.Equal((4, 3), (p.ui.Knife.GetInteger("Change"), p.ui.Pistol.GetInteger("Change")));
        Assert.Equal("Pistol_Icon", p.ui.Change_Image.GetChild(1).name);
        Play.No_Errors();
    }

    [Fact]
    public void A_Shot_Takes_A_Round_And_Leaves_A_Spark_A_Hole_A_Sound_And_A_Cartridge()
    {
        Play.Begin();
        Play.Type("press Mouse0", "wait 20");
        Assert.Equal("8 \\ 18", Text("Bullet_Count"));
        // The shot straight ahead from the spawn hits Wall_0 at z = 59, and the hole is parented
        // to the wall it struck; 250 waits later the cartridge and spark clones are gone.
        Play.Near(new Vector3(0, 15.6f, 59), GameObject.Find("Spark(Clone)").transform.position);
        Assert.Equal("Wall_0", GameObject.Find("Bullet_Hole(Clone)").transform.parent.name);
        Assert.True(Play.Get<AudioSource>("Metal_Hit").isPlaying);
        Assert.True(Play.Get<AudioSource>("Fire").isPlaying);
        Assert.NotNull(GameObject.Find("Cartridge(Clone)"));
        Play.Type("wait 250");
        Assert.Null(GameObject.Find("Cartridge(Clone)"));
        Assert.Null(GameObject.Find("Spark(Clone)"));
        Play.No_Errors();
    }

    [Fact]
    public void R_Swaps_The_Magazine_And_Tops_It_Up_From_The_Reserve()
    {
        Player p = Play.Begin();
        // Two shots leave 7 in the magazine; R then tops it up to 9 by taking 2 from the reserve,
        // giving 9 \ 16.
        Play.Type("press Mouse0", "wait 20", "press Mouse0", "wait 20", "press R", "wait 40");
        // The old magazine first falls into Magazine_Trash_Can with a Rigidbody and is removed
        // within 140 waits of the R press.
        Assert.Equal(1, p.Magazine_Trash_Can.transform.childCount);
        Assert.NotNull(p.Magazine_Trash_Can.transform.GetChild(0).GetComponent<Rigidbody>());
        Play.Type("wait 60");
        Assert.Equal("9 \\ 16", Text("Bullet_Count"));
        Assert.Equal(1, p.Magazine_Parent.transform.childCount);
        Assert.Equal(0, p.Magazine_Parent_Before.transform.childCount);
        Play.Type("wait 40");
        Assert.Equal(0, p.Magazine_Trash_Can.transform.childCount);
        Play.No_Errors();
    }

    [Fact]
    public void A_Short_Reserve_Fills_The_Magazine_With_What_Is_Left_And_A_Click_Reloads_When_Empty()
    {
        Player p = Play.Begin();
        // With a reserve of 2, nine shots empty the magazine to 0 \ 2 and the gun plays Cant_Shot.
        p.ui.Bullet_Lit = 2;
        for (int i = 0; i < 9; i++)
        {
            Play.Type("press Mouse0", "wait 15");
        }
        Assert.Equal("0 \\ 2", Text("Bullet_Count"));
        Assert.Equal("Cant_Shot", p.ui.GunAni.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        // Firing on an empty magazine reloads instead, and only the 2 left can go in, so the
        // reserve reaches 0 and a later R changes nothing.
        Play.Type("press Mouse0", "wait 100");
        Assert.Equal("2 \\ 0", Text("Bullet_Count"));
        Play.Type("press R", "wait 100");
        Assert.Equal("2 \\ 0", Text("Bullet_Count"));
    }

    [Fact]
    public void The_Lift_Takes_The_Player_Stage_By_Stage_And_The_Last_One_Ends_The_Game()
    {
        Player p = Play.Begin();
        // Power starts at 0.5 so the gain on a stage change shows: it reads 0.6 once stage 1 is
        // reached.
        p.ui.Player_Hp = 0.5f;
        Play.Turn(180);
        Assert.Equal("Press E", Text("Press_E"));
        // Turned 180 degrees the player faces the lift; after E and 110 waits stage 1 is active,
        // stage 0 is switched off and the player stands at x = 1000.
        Play.Type("press E", "wait 110");
        Assert.Equal(1, p.Map.Stage);
        Assert.False(Game_Scene.Stages[0].gameObject.activeSelf);
        Play.Near(new Vector3(1000, 8.6f, 0), p.transform.position);
        Assert.Equal("CHAPTER\n\nKEEP STEALTH", Text("Mission"));
        Assert.Equal("2", Play.Get<TextMesh>("Lift_Number_1").text);
        Assert.Equal(0.6f, p.ui.Player_Hp, 3);
        for (int i = 2; i <= 6; i++)
        {
            Play.Ride_Lift();
        }
        Assert.Equal(6, p.Map.Stage);
        // By stage 6 Music_3 plays and Music_0 is at volume 0; one more ride ends the game in
        // ResultScene.
        Assert.True(Play.Get<AudioSource>("Music_3").isPlaying);
        Assert.Equal(0, Play.Get<AudioSource>("Music_0").volume);
        Play.Ride_Lift();
        Assert.Equal("ResultScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void The_Lift_Button_Is_Ignored_Until_The_Stage_Change_Is_Over_And_Power_Stops_At_Full()
    {
        Player p = Play.Begin();
        p.ui.Player_Hp = 0.95f;
        Play.Turn(180);
        // The second E, 20 waits into the change, is ignored: the stage is 1, not 2, and power
        // 0.95 plus 0.1 stops at 1.
        Play.Type("press E", "wait 20", "press E", "wait 88");
        Assert.Equal(1, p.Map.Stage);
        Assert.Equal(1, p.ui.Player_Hp);
    }

    [Fact]
    public void Escape_Pauses_And_The_Menu_Resumes_Opens_Settings_Sets_The_Reticle_And_Quits()
    {
        Play.Begin();
        Play.Type("press Escape");
        Assert.True(ChangeView.Pause);
        Assert.True(Cursor.visible);
        // While paused, 20 waits of W leave z at its spawn value of 0.
        Play.Type("hold W", "wait 20", "release W");
        Assert.Equal(0, GameObject.Find("Player").transform.position.z);
        Play.Type("click Resume");
        Assert.False(ChangeView.Pause);
        Assert.Null(GameObject.Find("Menu"));
        // Reticle_Type 1 hides the first Vary_Aim reticle and Aim_Color 3 paints Aim_1 cyan.
        Play.Type("press Escape", "click Settings", "click Reticle_Menu", "set Reticle_Type 1", "set Aim_Color 3", "wait 1");
        Assert.False(Play.Get<Option>("Menu_Option").Vary_Aim[0].gameObject.activeSelf);
        Assert.Equal(Color.cyan, Play.Get<Image>("Aim_1").color);
        // Escape backs out one level at a time: the Reticle page, then Setting back to Menu, then
        // the menu itself, which unpauses and hides the cursor.
        Play.Type("press Escape");
        Assert.Null(GameObject.Find("Reticle"));
        Play.Type("press Escape");
        Assert.Null(GameObject.Find("Setting"));
        Assert.NotNull(GameObject.Find("Menu"));
        Play.Type("press Escape");
        Assert.False(ChangeView.Pause);
        Assert.False(Cursor.visible);
        Play.Type("press Escape", "click Exit_Game");
        Assert.True(Application.Has_Quit);
        Play.No_Errors();
    }

    [Fact]
    public void The_Hud_Shows_Power_Pulses_When_Low_Shows_The_Map_And_Kills_At_No_Power()
    {
        Player p = Play.Begin();
        // The power label has two spaces after the colon and shows whole percent, so 0.1 gives 10
        // %.
        Assert.Equal("Power :  100 %", Text("Power"));
        p.ui.Player_Hp = 0.1f;
        Play.Type("wait 10");
        Assert.True(Play.Get<AudioSource>("Low_Power").isPlaying);
        Play.Type("wait 20");
        Assert.Equal("Power :  10 %", Text("Power"));
        // At low power Low_Text fades in, Low_Frame takes exactly its colour, and the HP bar turns
        // more red than green.
        Assert.True(Play.Get<Text>("Low_Text").color.a > 0.1f);
        Assert.Equal(Play.Get<Text>("Low_Text").color, Play.Get<Image>("Low_Frame").color);
        Assert.True(Play.Get<Image>("HP_Image").color.r > Play.Get<Image>("HP_Image").color.g);
        Play.Type("hold Tab", "wait 1");
        Assert.NotNull(GameObject.Find("Map_View"));
        Play.Type("release Tab", "wait 1");
        Assert.Null(GameObject.Find("Map_View"));
        // A drone battery of 0.5 recharges past 0.59 within 100 waits, and Drone_Battery's fill
        // matches it to 2 decimals.
        ChangeView.DroneHp = 0.5f;
        Play.Type("wait 100");
        Assert.True(ChangeView.DroneHp > 0.59f);
        Assert.Equal(ChangeView.DroneHp, Play.Get<Image>("Drone_Battery").fillAmount, 2);
        p.ui.Player_Hp = 0;
        Play.Type("wait 60");
        Assert.Equal("ResultScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void The_Ending_Drops_The_Box_Types_The_Command_Shows_The_Messages_And_Opens_The_Title()
    {
        Play.Begin();
        // Six rides reach the last stage, and 120 waits later Box has dropped to y = 24.3.
        for (int i = 1; i <= 6; i++)
        {
            Play.Ride_Lift();
        }
        Play.Type("wait 120");
        Assert.Equal(24.3f, GameObject.Find("Box").transform.position.y, 1);
        Play.Type("press E", "wait 5");
        Assert.True(Play.Get<Ending>("Ending").End);
        // The command has 32 characters and each A press types the next one whatever the key, so
        // 32 presses spell it out.
        foreach (char c in "TASKKILL /F /IM BRAINWASHING.EXE")
        {
            Play.Type("press A");
        }
        Assert.StartsWith("TASKKILL /F /IM BRAINWASHING.EXE", Play.Get<TextMesh>("Terminal_Text").text);
        // Return runs it: 120 waits on the terminal reads PROCESS SHUTDOWN and the Ending audio
        // has stopped.
        Play.Type("press Return", "wait 120");
        Assert.StartsWith("PROCESS SHUTDOWN", Play.Get<TextMesh>("Terminal_Text").text);
        Assert.False(Play.Get<AudioSource>("Ending").isPlaying);
        // From there 440 waits bring GOOD JOB BUDDY, 300 more THANK YOU FOR PLAYING, and 160 more
        // LogoScene.
        Play.Type("wait 440");
        Assert.Equal("GOOD JOB BUDDY", Text("Ending_Text"));
        Play.Type("wait 300");
        Assert.Equal("THANK YOU FOR PLAYING", Text("Ending_Text"));
        Play.Type("wait 160");
        Assert.Equal("LogoScene", Play.Scene);
        Play.No_Errors();
    }
}
