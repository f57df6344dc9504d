/*
 * Builds the game canvas's Escape menu and HUD and wires their parts into Option and Player_UI.
 * Build_Menu comes first, because Build_Hud takes its Option and stores it on the HUD. Elements
 * that show only at times, such as the low-power warning, the hit marker and the prompts, start at
 * alpha 0. The map view and the menu panels start inactive instead. Each weapon icon gets an
 * Animator whose clips call back through an Anything component that holds the HUD.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameScene's canvas: Player_UI's HUD, the loading overlay, the fade panel, and the Escape menu
/// that Option drives (Resume, Settings, Exit_Game; the settings panel with the reticle menu).
/// </summary>
public static class Game_Hud
{
    public static Player_UI Build_Hud(Transform canvas, Option op)
    {
        Player_UI ui = Build.Ui("HUD", canvas).AddComponent<Player_UI>();
        Transform hud = ui.transform;
        // Gives the HUD a link to the Escape menu's Option.
        ui.op = op;
        ui.HP_Image = Build.Image("HP_Image", hud, Color.white);
        ui.Hp = Build.Text("Power", hud, "", Color.white);
        ui.DroneHp = Build.Image("Drone_Battery", hud, Color.white);
        ui.NowBullet = Build.Text("Bullet_Count", hud, "", Color.white);
        ui.Number = Build.Text("Number", hud, "", Color.white);
        // Starts with a fill of 0, so nothing is drawn.
        ui.Some = Build.Image("Some", hud, Color.white, 0);
        ui.Low = Build.Ui("Low", hud);
        // The four parts of the low-power warning are red at alpha 0, so they are invisible while
        // active.
        Build.Image("Low_Frame", ui.Low.transform, Build.Alpha(Color.red, 0));
        Build.Image("Low_Icon", ui.Low.transform, Build.Alpha(Color.red, 0));
        Build.Text("Low_Number", ui.Low.transform, "15 %", Build.Alpha(Color.red, 0));
        Build.Text("Low_Text", ui.Low.transform, "LOW POWER", Build.Alpha(Color.red, 0));
        ui.See = Build.Image("See", hud, Build.Alpha(Color.red, 0));
        ui.Press_E = Build.Text("Press_E", hud, "", Build.Alpha(Color.white, 0));
        ui.Hit_Img = Build.Image("Hit_Marker", hud, Build.Alpha(Color.white, 0));
        ui.Tap = Build.Image("Map_View", hud, Color.white);
        // The map view is built active and then switched off, so its children, such as the chart,
        // can still be added under it.
        ui.Tap.gameObject.SetActive(false);
        ui.Mission = Build.Text("Mission", hud, "", Color.white);
        GameObject icons = Build.Ui("Weapon_Icons", hud);
        ui.Change_Image = Build.Ui("Change_Image", icons.transform).transform;
        ui.Knife = Icon("Knife_Icon", ui);
        ui.Pistol = Icon("Pistol_Icon", ui);
        // The overlay is a later sibling of the HUD on the same canvas, so it draws over the HUD
        // and covers it.
        GameObject overlay = Build.Image("Loading_Overlay", canvas, Color.black).gameObject;
        ui.Loading = Build.Text("Loading_Text", overlay.transform, "L O A D I N G", Color.white);
        return ui;
    }

    /// <summary>
    /// A weapon icon whose Change values 2, 3 and 4 play a clip that calls Weapon_Change.
    /// </summary>
    static Animator Icon(string name, Player_UI ui)
    {
        GameObject o = Build.Image(name, ui.Change_Image, Color.white).gameObject;
        Animator a = o.AddComponent<Animator>();
        // Makes clips Change_2 to Change_4, each 0.3 seconds long, with the Weapon_Change event a
        // third of the way in, at 0.1 seconds.
        for (int i = 2; i <= 4; i++)
        {
            Build.Event(a.runtimeAnimatorController.Add_Clip("Change_" + i, 0.3f), 0.1f, "Weapon_Change");
            a.runtimeAnimatorController.Start_On("Change", "Change_" + i, i);
        }
        o.AddComponent<Anything>().ui = ui;
        return a;
    }

    /// <summary>
    /// The Escape menu: Setting_Image with the Click_Menu buttons, Setting with the settings
    /// panel, Reticle with the reticle type and colour, and the reticle images under Aim.
    /// </summary>
    public static Option Build_Menu(Transform canvas)
    {
        // The Option object sits at the root, not on the canvas. It carries the click sound.
        GameObject o = Build.Make("Menu_Option");
        o.AddComponent<AudioSource>().clip = Build.Clip("Click", 0.3f);
        Option op = o.AddComponent<Option>();
        op.Aim = Build.Ui("Aim", canvas);
        string[] reticles = { "Default", "CrossHairs", "Attached CrossHairs" };
        // Only Aim_0 is active, matching the reticle dropdown's starting choice of 0, "Default".
        for (int i = 0; i < 3; i++)
        {
            Build.Image("Aim_" + i, op.Aim.transform, Color.white).gameObject.SetActive(i == 0);
        }
        Image menu = Build.Image("Menu", canvas, new Color(0.1f, 0.1f, 0.1f, 0.9f));
        op.Setting_Image = menu.gameObject;
        // Each button passes its own index to Click_Menu: 0 Resume, 1 Settings, 2 Exit_Game.
        Option_Panel.Click(Build.Ui("Resume", menu.transform), () => op.Click_Menu(0));
        Option_Panel.Click(Build.Ui("Settings", menu.transform), () => op.Click_Menu(1));
        Option_Panel.Click(Build.Ui("Exit_Game", menu.transform), () => op.Click_Menu(2));
        op.Setting = Option_Panel.Build_Panel(op, "Setting", menu.transform);
        op.Setting.SetActive(true);
        Option_Panel.Click(Build.Ui("Reticle_Menu", op.Setting.transform), op.Set_Menu);
        op.Reticle = Build.Image("Reticle", op.Setting.transform, new Color(0.1f, 0.1f, 0.1f, 0.9f)).gameObject;
        // Only the reticle type has a change handler. The colour dropdown is given null.
        op.Reticle_Type = Option_Panel.Dropdown("Reticle_Type", op.Reticle.transform, reticles, 0, op.ChooseWhat);
        op.Aim_Color = Option_Panel.Dropdown("Aim_Color", op.Reticle.transform, new[] { "white", "green", "yellow", "cyan" }, 0, null);
        op.Done_Aim = Build.Image("Done_Aim", op.Reticle.transform, new Color(0.3f, 0.8f, 1));
        Option_Panel.Click(op.Done_Aim.gameObject, op.Setting_Done);
        // Hidden from the innermost panel outward, so the whole menu starts closed.
        op.Reticle.SetActive(false);
        op.Setting.SetActive(false);
        menu.gameObject.SetActive(false);
        return op;
    }
}
