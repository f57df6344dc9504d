/*
 * Drives the title scene, LogoScene, with pointer positions, mouse presses, key presses and set
 * commands. Each 3D menu button is reached by moving the pointer to a fixed screen pixel, and
 * hover, press and release happen on separate waits so that each colour can be checked. A panel
 * counts as open only when GameObject.Find returns it. The cases cover the music loop, Start's
 * delayed load of LoadingScene, opening and closing panels with Keep and Escape, quitting, the
 * settings dropdowns and volume, and the speaker mode after the title is loaded twice.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Title_Tests
{
    // Screen pixels of the title's 3D buttons.
    const string Start = "mouse 960 820", Setting = "mouse 960 633", Credits = "mouse 960 446", Exit = "mouse 960 259";

    static void Press(string button)
    {
        // One wait after each step lets the hover, the press and the release each take effect
        // before the next step.
        Play.Type(button, "wait 1", "hold Mouse0", "wait 1", "release Mouse0", "wait 1");
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden panel counts as closed.
    /// </summary>
    static bool Open(string panel) => GameObject.Find(panel) != null;

    [Fact]
    public void The_Title_Fades_In_Loops_Its_Tracks_Lights_Its_Buttons_And_Start_Opens_Loading()
    {
        Play.Start("LogoScene");
        Play.Type("wait 40");
        // After 40 waits the Go object is gone; every button case waits these same 40 waits before
        // touching the buttons.
        Assert.Null(GameObject.Find("Go"));
        Assert.True(Play.Get<AudioSource>("Track_0").isPlaying);
        Play.Type("wait 160");
        Assert.True(Play.Get<AudioSource>("Track_1").isPlaying);
        // Track_0 plays at 40 waits, Track_1 at 200 and Track_0 again at 650, so the two tracks
        // alternate.
        Play.Type("wait 450");
        Assert.True(Play.Get<AudioSource>("Track_0").isPlaying);
        Play.Type(Start, "wait 1");
        // Hovering turns the button white. Pressing turns it 87-grey and the label gray. Releasing
        // puts back the 171-grey idle colour, and LoadingScene follows within 40 waits.
        Assert.Equal(Color.white, Play.Get<Renderer>("Start").material.GetColor("_BaseColor"));
        Play.Type("hold Mouse0", "wait 1");
        Assert.Equal(new Color(87 / 255f, 87 / 255f, 87 / 255f), Play.Get<Renderer>("Start").material.GetColor("_BaseColor"));
        Assert.Equal(Color.gray, Play.Get<TextMesh>("Label").color);
        Play.Type("release Mouse0", "wait 1");
        Assert.Equal(new Color(171 / 255f, 171 / 255f, 171 / 255f), Play.Get<Renderer>("Start").material.GetColor("_BaseColor"));
        Assert.Equal("LogoScene", Play.Scene);
        Play.Type("wait 40");
        Assert.Equal("LoadingScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void Moving_Off_The_Buttons_Puts_Back_The_Idle_Grey()
    {
        Play.Start("LogoScene");
        Play.Type("wait 40", Exit, "wait 1", "mouse 100 100", "wait 1");
        Assert.Equal(new Color(171 / 255f, 171 / 255f, 171 / 255f), Play.Get<Renderer>("Exit").material.GetColor("_BaseColor"));
    }

    [Fact]
    public void Each_Button_Opens_Its_Panel_Keep_Closes_It_And_Yes_Quits()
    {
        Play.Start("LogoScene");
        Play.Type("wait 40");
        Press(Setting);
        Assert.True(Open("Setting_Image"));
        Play.Type("click Keep", "wait 1");
        Assert.False(Open("Setting_Image"));
        Press(Credits);
        Assert.True(Open("Credit"));
        // While the credits panel is open, Exit does not bring up the quit prompt; Keep has to
        // close the panel first.
        Press(Exit);
        Assert.False(Open("Quit"));
        Play.Type("click Keep", "wait 1");
        Press(Exit);
        Assert.True(Open("Quit"));
        // Yes sets Application.Has_Quit, and the last output line ends with "quit".
        Play.Type("click Yes");
        Assert.True(Application.Has_Quit);
        Assert.EndsWith("quit", Play.Output.ToString().TrimEnd());
        Play.No_Errors();
    }

    [Fact]
    public void Escape_Closes_The_Open_Panel_Or_Toggles_The_Quit_Prompt()
    {
        Play.Start("LogoScene");
        Play.Type("wait 40");
        Press(Credits);
        // The first Escape only closes the open credits panel. With no panel open, each later
        // Escape toggles the quit prompt.
        Play.Type("press Escape");
        Assert.False(Open("Credit"));
        Assert.False(Open("Quit"));
        Play.Type("press Escape");
        Assert.True(Open("Quit"));
        Play.Type("press Escape");
        Assert.False(Open("Quit"));
    }

    [Fact]
    public void Settings_Set_Quality_Resolution_Window_Mode_Speakers_And_Volume()
    {
        Play.Start("LogoScene");
        Play.Type("wait 40");
        Press(Setting);
        // Index 0 of DP sets quality level 0, index 0 of RE_DP gives 1280 by 720, and Mode index 3
        // is Windowed, the fourth option in the list checked below.
        Play.Type("set DP 0", "set RE_DP 0", "set Mode 3");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal((1280, 720, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.True(Play.Get<AudioSource>("Title").isPlaying);
        Assert.Equal(new[] { "ExclusiveFullScreen", "FullScreenWindow", "MaximizedWindow", "Windowed" }, Play.Get<Dropdown>("Mode").options.ConvertAll(o => o.text));
        Play.Type("click Audio", "wait 60");
        Assert.False(Open("Display_Panel"));
        Assert.Equal(new[] { "Mono", "Stereo", "Quad", "Surround", "5.1", "7.1", "Prologic" }, Play.Get<Dropdown>("Audio_Mode").options.ConvertAll(o => o.text));
        // After 60 waits on the Audio tab, its label and the Frame share the same red channel and
        // the label is at full alpha. Switching back to Display dims the Audio label to 0.4.
        Assert.Equal(Play.Get<Text>("Audio").color.r, Play.Get<Image>("Frame").color.r);
        Assert.Equal(1, Play.Get<Text>("Audio").color.a);
        // Audio_Mode index 0 is Mono, and BGM 0.25 becomes the listener volume exactly.
        Play.Type("set Audio_Mode 0", "set BGM 0.25");
        Assert.Equal(AudioSpeakerMode.Mono, AudioSettings.GetConfiguration().speakerMode);
        Assert.Equal(0.25f, AudioListener.volume);
        Play.Type("click Display", "wait 60");
        Assert.Equal(0.4f, Play.Get<Text>("Audio").color.a, 3);
        Assert.Equal(Play.Get<Text>("Display").color.b, Play.Get<Image>("Done").color.b);
        Play.No_Errors();
    }

    [Fact]
    public void The_Speaker_Mode_Stays_The_Same_Over_Two_Starts_Of_The_Title()
    {
        Play.Start("LogoScene");
        Play.Type("wait 2");
        // Engine.Load reloads the title without Play.Start's reset, so whatever the title does on
        // start runs twice. The speaker mode must still read Stereo afterwards.
        Engine.Load("LogoScene");
        Play.Type("wait 2");
        Assert.Equal(AudioSpeakerMode.Stereo, AudioSettings.GetConfiguration().speakerMode);
    }
}
