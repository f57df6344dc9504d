/*
 * Checks the loading and result scenes by timing waits against what they show. Loading keeps its
 * bar empty at first and then fills it part-way. It keeps the TV light's colour equal to the TV
 * material's emission colour and then switches to GameScene. The result scene shows VALUE.Number,
 * plays its confetti and tracks in turn, and its Yes and No buttons load LoadingScene or LogoScene
 * after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Loading_Result_Tests
{
    [Fact]
    public void Loading_Fills_The_Bar_Flickers_The_Tv_And_Opens_The_Game_After_Five_Seconds()
    {
        Play.Start("LoadingScene");
        Play.Type("wait 30");
        // After 30 waits the bar is still at exactly 0, so filling begins only after a delay.
        Assert.Equal(0, Play.Get<Image>("Bar").fillAmount);
        Play.Type("wait 70");
        Assert.InRange(Play.Get<Image>("Bar").fillAmount, 0.2f, 0.3f);
        Color tv = Play.Get<Light>("TV_Light").color;
        Assert.Equal(Play.Get<Renderer>("TV").material.GetColor("_EmissionColor"), tv);
        Assert.NotEqual(Color.white, tv);
        Play.Type("wait 180");
        // After 280 waits the scene is still loading, and by 290 GameScene is active.
        Assert.Equal("LoadingScene", Play.Scene);
        Play.Type("wait 10");
        Assert.Equal("GameScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void Result_Shows_The_Number_Loops_Its_Tracks_Replays_The_Particle_And_Yes_Plays_Again()
    {
        Play.Start("ResultScene");
        // This is set after Play.Start, because Start resets VALUE.Number to 100. One wait later
        // the label shows the new value with its "No." prefix.
        VALUE.Number = 4321;
        Play.Type("wait 1");
        Assert.Equal("No.4321", Play.Get<Text>("Num").text);
        Play.Type("wait 80");
        Assert.Null(GameObject.Find("Cover"));
        Play.Type("wait 120");
        Assert.True(Play.Get<AudioSource>("Confetti_Sound").isPlaying);
        Assert.True(Play.Get<AudioSource>("Track_1").isPlaying);
        Play.Type("wait 200");
        Assert.True(Play.Get<AudioSource>("Track_0").isPlaying);
        // After the click, the scene is still ResultScene at 49 waits and LoadingScene at 51.
        Play.Type("click Yes", "wait 49");
        Assert.Equal("ResultScene", Play.Scene);
        Play.Type("wait 2");
        Assert.Equal("LoadingScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void Result_No_Goes_Back_To_The_Title()
    {
        Play.Start("ResultScene");
        Play.Type("wait 5", "click No", "wait 60");
        Assert.Equal("LogoScene", Play.Scene);
    }
}
