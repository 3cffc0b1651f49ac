/*
 * Exercises the zone scene (level 1) through scripted steps, covering setup, camera and boundary
 * clamps, CustomInput's button bitmask and edges, the start delay, HUD clock, debug flight, depth,
 * visual effects, what survives a level load, player audio and gizmos. Statics such as
 * InitialiseGame.checkPointNumber and CustomInput's state are read straight after steps and across
 * loads. The last test checks CompilerGenerated.Callable's asynchronous invoke on its own.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit never runs tests of one collection in parallel, which matters because Game, Engine and
/// CustomInput are static and every test reloads a level into them.
/// </summary>
[Collection("engine")]
public class ZoneTests
{
    static Vector3 At { get { return Game.Player.transform.position; } }

    [Fact]
    public void ZoneSetup_SetsTheFrameRateAndKeepsTheLastCheckpointAcrossALoad()
    {
        // Cleared first so the assertion proves the zone set 60 itself rather than inheriting it
        // from an earlier test.
        Application.targetFrameRate = 0;
        Game.Load(1);
        Game.Run("60");
        Assert.Equal(60, Application.targetFrameRate);
        Game.Run("100 right");
        Assert.Equal(1, InitialiseGame.checkPointNumber);
        // checkPointNumber is static, so reloading level 1 respawns the player at (8, 1, 0)
        // instead of the start.
        Application.LoadLevel(1);
        Game.Run("2");
        Assert.Equal(new Vector3(8, 1, 0), At);
    }

    [Fact]
    public void CameraFollow_FollowsThePlayerAndShowsNothingPastTheBoundaries()
    {
        Game.Load(1, debug: true);
        Game.Run("1");
        var camera = Engine.Find<Camera>();
        // The boundary gizmo has centre x 68 and width 140, so the zone spans x −2 to 138; the
        // viewport's left edge clamps to −2 here and its right edge to 138 after flying far right.
        Assert.Equal(-2, camera.ViewportToWorldPoint(new Vector3(0, 0, 10)).x, 4);
        Assert.Equal(new Vector3(0.625f, -10, 0), new Vector3(camera.transform.position.y, camera.transform.position.z, 0));
        Game.Run("64 right");
        Assert.Equal(10, camera.transform.position.x);
        Game.Run("300 right rshift");
        Assert.Equal(138, camera.ViewportToWorldPoint(new Vector3(1, 1, 10)).x, 4);
    }

    [Fact]
    public void CustomInput_SamplesTheButtonsEachStepAndReportsTheEdges()
    {
        Game.Load(1);
        Game.Run("1 A left down");
        Assert.Equal(CustomInput.btnA | CustomInput.btnLeft | CustomInput.btnDown, CustomInput.presentInput);
        Assert.Equal(1, CustomInput.GetButtonDown(CustomInput.btnA));
        Game.Run("1 A");
        Assert.Equal(0, CustomInput.GetButtonDown(CustomInput.btnA));
        Assert.Equal(0, CustomInput.GetButtonUp(CustomInput.btnA));
        Game.Run("1 up");
        Assert.Equal(1, CustomInput.GetButtonUp(CustomInput.btnA));
        Assert.Equal(1, CustomInput.GetButtonDown(CustomInput.btnUp));
    }

    [Fact]
    public void CustomInput_GetButtonUpReturnsTheReleasedBitsAndDownNeedsAllNewlyHeld()
    {
        Game.Load(1);
        Game.Run("1 left up");
        Game.Run("1 up right");
        // After left+up then up+right: left|down gives btnLeft since down was never held, left|up
        // gives 0 because up is still held, and right|up gives no press because up was already
        // held.
        Assert.Equal(CustomInput.btnLeft, CustomInput.GetButtonUp(CustomInput.btnLeft | CustomInput.btnDown));
        Assert.Equal(0, CustomInput.GetButtonUp(CustomInput.btnLeft | CustomInput.btnUp));
        Assert.Equal(0, CustomInput.GetButtonDown(CustomInput.btnRight | CustomInput.btnUp));
    }

    [Fact]
    public void StartDelay_PlayerWaitsThenTheClockRunsAndTheHudShowsTimeAndRings()
    {
        Game.Load(1);
        // During the first 60 steps the player stays at its start x 2 and the clock reads zero
        // despite right being held.
        Game.Run("60 right");
        Assert.Equal(2, At.x);
        Assert.EndsWith("TIME RINGS 0:00:00 0", Game.Hud);
        Game.Run("91 right");
        Assert.EndsWith("TIME RINGS 0:01:51 3", Game.Hud);
    }

    [Fact]
    public void Hud_TimeShowsMinutesSecondsAndHundredthsAt599_99()
    {
        Game.Load(1);
        // 599.99 seconds splits into 9 minutes, 59 seconds and 99 hundredths.
        Game.Set(Game.Player, "timer", 599.99f);
        Game.Run("1");
        Assert.EndsWith("TIME RINGS 9:59:99 0", Game.Hud);
    }

    [Fact]
    public void DebugMode_PlayerFliesWithTheAxesThroughTerrainAndTriggers()
    {
        Game.Load(1, debug: true);
        Game.Run("30 right");
        Game.Run("10 down rshift");
        // Debug flight moves 0.125 per step (x 2 to 5.75 in 30 steps) and 0.5 per step with rshift
        // (y 0.625 to −4.375 in 10), passing below the terrain without collecting rings.
        Assert.Equal(new Vector3(5.75f, -4.375f, 0), At);
        Assert.Equal(0, Game.Get<int>(Game.Player, "ringCount"));
    }

    [Fact]
    public void ZoneBoundaries_HoldThePlayerInsideTheLeftRightAndTopEdges()
    {
        Game.Load(1);
        // Rect(3, −10, 3, 11) spans x 3 to 6 and y −10 to 1, so the player starting at x 2 is
        // pushed to 3, and jumping right peaks at y 1 and stops at x 6.
        Engine.Find<InitialiseGame>().ZoneBoundaries = new Rect(3, -10, 3, 11);
        Game.Run("60");
        Assert.Equal(3, At.x);
        float top = 0;
        for (int i = 0; i < 60; i++)
        {
            Game.Run("1 right A");
            top = Math.Max(top, At.y);
        }
        Assert.Equal(1, top);
        Assert.Equal(6, At.x);
    }

    [Fact]
    public void DepthFollowing_PlayerTakesTheSurfaceDepthOverItElseItsStartDepth()
    {
        Game.Load(1);
        Game.Run("60");
        Game.Run("131 right");
        // Over the surface the player takes its depth 0.5; 40 steps further it is back at its
        // start depth 0.
        Assert.Equal(0.5f, At.z);
        Game.Run("40 right");
        Assert.Equal(0, At.z);
    }

    [Fact]
    public void TextureAnim_StepsTheTileOffsetAtFramesPerSecondAndWraps()
    {
        Game.Load(1);
        var material = Engine.Find<TextureAnimScript>().renderer.material;
        Game.Run("34");
        // Offsets move in whole tiles of 1/24: tile 5 after 34 steps, and tile 1 after 154 steps
        // once the index wraps.
        Assert.Equal(5 / 24.0, material.GetTextureOffset("_MainTex").x, 5);
        Assert.Equal(1, material.GetTextureScale("_MainTex").y);
        Game.Run("120");
        Assert.Equal(1 / 24.0, material.GetTextureOffset("_MainTex").x, 5);
        Assert.Equal(0, material.GetTextureOffset("_MainTex").y);
    }

    [Fact]
    public void ParticleShaderToggle_SpaceSwitchesBetweenTheTwoShaders()
    {
        Game.Load(1);
        var particles = Engine.Find<SortParticlesToggle>().particles.material;
        Game.Run("1");
        Assert.Equal("Particles/Additive", particles.shader.name);
        Game.Run("1 space");
        Assert.Equal("Particles/~Additive-Multiply", particles.shader.name);
        Game.Run("1");
        Game.Run("1 space");
        Assert.Equal("Particles/Additive", particles.shader.name);
    }

    [Fact]
    public void SpawnPoint_SurvivesALevelLoad()
    {
        Game.Load(1);
        Game.Run("1");
        var spawn = Engine.Find<SpawnPointScript>();
        var zone = Engine.Find<InitialiseGame>();
        Application.LoadLevel(1);
        Game.Run("1");
        // Unity objects compare false once destroyed: the spawn point outlives the load while the
        // old InitialiseGame does not.
        Assert.True(spawn);
        Assert.False(zone);
    }

    [Fact]
    public void ZoneStartAnimation_RemovesItselfAfterThreeSeconds()
    {
        Game.Load(1);
        var anim = Engine.Find<ZoneStartAnimScript>().gameObject;
        Game.Run("180");
        Assert.True(anim);
        Game.Run("1");
        Assert.False(anim);
    }

    [Fact]
    public void PlayerAudio_PlaysOneEffectAtATimeWithItsVolumeAndPitch()
    {
        Game.Load(1);
        var audio = Game.Player.audio;
        Game.Run("61");
        Game.Run("2 down");
        Game.Run("1 down A");
        Game.Run("1 down");
        Game.Run("1 down A");
        // Two revs play two sounds but only one stays sounding, at pitch 1.125; the step after
        // down is released swaps in spinDashRelease at pitch 1.
        Assert.Equal(1.125f, audio.pitch);
        Assert.Equal(new[] { "spinDashRev", "spinDashRev" }, audio.played);
        Assert.Equal("spinDashRev 1", string.Join(",", audio.sounding.Select(s => s.Key + " " + s.Value)));
        Game.Run("1");
        Assert.Equal(1, audio.pitch);
        Assert.Equal("spinDashRelease", audio.sounding.Single().Key);
    }

    [Fact]
    public void EditorGizmos_ZoneBoundariesAndThePlayersCollisionBoxesAreDrawn()
    {
        Game.Load(1);
        Game.Run("1");
        // Each shape flattens to kind, two vectors and the colour's r, g, b, a, so 1001 is opaque
        // red and 0100.5 is green at half alpha.
        var shapes = Engine.GizmosDrawn.Select(g => g.kind + g.a + g.b + g.color.r + g.color.g + g.color.b + g.color.a).ToList();
        var p = new Vector3(2, 0.625f, 0);
        Assert.Contains("WireCube" + new Vector3(68, 15, 0) + new Vector3(-140, -50, 0) + "1001", shapes);
        Assert.Contains("WireSphere" + p + Vector3.one * 2 + "0100.5", shapes);
        Assert.Contains("Cube" + p + new Vector3(0.625f, 1.25f, 0.625f) + "0100.5", shapes);
        Assert.Contains("Cube" + p + new Vector3(1.25f, 0.625f, 0.625f) + "0100.5", shapes);
    }

    [Fact]
    public void CompilerGeneratedBeginInvoke_RunsTheCallableOnAnotherThreadThenTheCallback()
    {
        int caller = Thread.CurrentThread.ManagedThreadId, ran = caller;
        IAsyncResult seen = null;
        var done = new ManualResetEvent(false);
        CompilerGenerated.Callable callable = () => ran = Thread.CurrentThread.ManagedThreadId;
        var result = callable.BeginInvoke(r => { seen = r; done.Set(); });
        Assert.True(done.WaitOne(5000));
        callable.EndInvoke(result);
        Assert.NotEqual(caller, ran);
        Assert.Same(result, seen);
        // Only a callback is passed, so AsyncState is null, and the callback receives the same
        // IAsyncResult that BeginInvoke returned.
        Assert.Null(result.AsyncState);
    }
}
