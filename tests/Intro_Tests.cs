/*
 * Drives the intro scene through Play, which resets the scripts' statics, loads a scene and feeds
 * it text commands, then reads back the visible effects. Holding Space fills the Gauge image and
 * skips ahead, releasing it drains the gauge, and leaving the scene alone plays its timed sounds
 * and particles before LogoScene loads. A last case feeds malformed commands and expects one
 * printed line for each, with no script error.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Intro_Tests
{
    [Fact]
    public void Holding_Space_Skips_To_The_Logo_Before_The_Intro_Ends()
    {
        Play.Start("IntroScene");
        Play.Type("hold Space", "wait 100");
        // After 100 waits of holding Space the fill is already past 0.7, but the scene only
        // changes within the next 200.
        Assert.True(Play.Get<Image>("Gauge").fillAmount > 0.7f);
        Play.Type("wait 200");
        Assert.Equal("LogoScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void Left_Alone_The_Intro_Plays_Its_Events_And_Ends_By_Itself()
    {
        Play.Start("IntroScene");
        Play.Type("wait 30");
        Assert.True(Play.Get<ParticleSystem>("Spark").isPlaying);
        Assert.True(Play.Get<AudioSource>("Spark_Sound").isPlaying);
        Play.Type("wait 50");
        Assert.True(Play.Get<AudioSource>("Crack").isPlaying);
        Play.Type("wait 150");
        Assert.True(Play.Get<AudioSource>("Boom").isPlaying);
        Play.Type("wait 75");
        Assert.True(Play.Get<AudioSource>("Break").isPlaying && Play.Get<AudioSource>("Glass").isPlaying);
        Play.Type("wait 100");
        // The waits add up to 405 here, and the intro is still running; by 505 it has handed over
        // to LogoScene.
        Assert.Equal("IntroScene", Play.Scene);
        Play.Type("wait 100");
        Assert.Equal("LogoScene", Play.Scene);
        Play.No_Errors();
    }

    [Fact]
    public void Letting_Go_Of_Space_Drains_The_Gauge()
    {
        Play.Start("IntroScene");
        Play.Type("hold Space", "wait 50", "release Space", "wait 20");
        float after = Play.Get<Image>("Gauge").fillAmount;
        // Holding for 50 waits and then draining for 20 leaves the gauge between 0.2 and 0.3.
        // Fifty more waits bring it to exactly 0, so the drain stops at zero instead of going
        // negative.
        Assert.InRange(after, 0.2f, 0.3f);
        Play.Type("wait 50");
        Assert.Equal(0, Play.Get<Image>("Gauge").fillAmount);
    }

    [Fact]
    public void A_Bad_Line_Answers_With_One_Line_And_The_Game_Goes_On()
    {
        Play.Start("IntroScene");
        Play.Type("show Nobody", "jump", "hold Nokey", "wait x", "wait 10");
        // The first line is the scene announcement printed when Play.Start loads the scene. Each
        // bad command adds one line after it, in the order typed, and the valid "wait 10" prints
        // nothing.
        Assert.Equal(new[] { "scene IntroScene", "no object named Nobody", "unknown command jump", "no key named Nokey", "missing number: x" },
            Play.Output.ToString().TrimEnd().Split('\n'));
        Play.No_Errors();
    }
}
