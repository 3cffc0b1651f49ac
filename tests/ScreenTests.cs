/*
 * Drives the title and credits scenes (levels 0 and 2) through scripted steps and checks the fade
 * overlay's alpha, the start sound, the fade's volume and when the next level loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ScreenTests
{
    [Fact]
    public void TitleScreen_StartFadesOutAndLoadsTheZoneTwoSecondsLater()
    {
        Game.Load(0);
        Game.Run("30");
        Assert.InRange(Engine.GuiDrawn.Single().alpha, 0.6f, 0.75f);
        Game.Run("1 start");
        Game.Run("1");
        // Start is released and pressed again, yet only one start sound is recorded.
        Game.Run("1 start");
        Assert.Equal(new[] { "start" }, Engine.Find<TitleScreenScript>().audio.played);
        Game.Run("116");
        Assert.Equal(0, Application.loadedLevel);
        Game.Run("2");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void CreditsScreen_StartFadesOutAndLoadsTheTitleTwoSecondsLaterOnlyOnce()
    {
        Game.Load(2);
        Game.Run("30");
        Assert.InRange(Engine.GuiDrawn.Single().alpha, 0.6f, 0.75f);
        Game.Run("1 start");
        Game.Run("59");
        Game.Run("1 start");
        Assert.InRange(Engine.GuiDrawn.Single().alpha, 0.55f, 0.65f);
        Game.Run("58");
        // The second press restarts nothing: 118 steps after the first press the level is still 2,
        // and two steps later it is the title.
        Assert.Equal(2, Application.loadedLevel);
        Game.Run("2");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void ScreenFade_AlphaMovesByFadeSpeedAndFadingOutTakesTheVolumeToZero()
    {
        Game.Load(0);
        var fade = Engine.Find<FadeScript>();
        fade.fadeSpeed = 0.6f;
        fade.audio.volume = 0.5f;
        Game.Run("1 start");
        // Each step adds 0.02 to alpha here, and the volume follows 0.5 × (1 − alpha): 0.49 after
        // one step, 0.25 at alpha 0.5, and 0 once alpha clamps at 1.
        Assert.Equal(0.02, Engine.GuiDrawn.Single().alpha, 4);
        Assert.Equal(0.49, fade.audio.volume, 4);
        Game.Run("24");
        Assert.Equal(0.5, Engine.GuiDrawn.Single().alpha, 4);
        Assert.Equal(0.25, fade.audio.volume, 4);
        Game.Run("26");
        Assert.Equal(1, Engine.GuiDrawn.Single().alpha);
        Assert.Equal(0, fade.audio.volume);
    }
}
