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
        Game.Run("1 start");
        Assert.Equal(new[] { "start" }, Engine.Find<TitleScreenScript>().audio.played);
        Game.Run("116");
        Assert.Equal(0, Application.loadedLevel);
        Game.Run("2");
        Assert.Equal(1, Application.loadedLevel);
    }
}
