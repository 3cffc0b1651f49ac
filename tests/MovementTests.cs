// The player's movement on the zone (level 1) as the start builds it. Speeds are in units
// per tick (32 px a unit); Px(n) is n pixels per tick.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MovementTests
{
    static float Px(float pixels) { return pixels / 32f; }

    /// <summary>
    /// Reads a field of the player by reflection, whether it is public or not.
    /// </summary>
    static T Get<T>(string field) { return Game.Get<T>(Game.Player, field); }

    static float F(string field) { return Get<float>(field); }

    static string State() { return Game.State(Game.Player); }

    static Vector3 Pos() { return Game.Player.transform.position; }

    // Loads the zone, waits out the one second start delay and, when x is given, stands the player there.
    static PlayerScript Start(float x = float.NaN, float y = 0.625f)
    {
        var p = Game.StartZone();
        Assert.Equal("StateGround", State());
        // y 0.625 is 20 px, the height at which the player stands on ground whose top is y 0, as
        // the jump test's landing shows.
        if (!float.IsNaN(x)) p.transform.position = new Vector3(x, y, 0);
        return p;
    }

    // ---- Running on the ground ----

    [Fact]
    public void RunningOnTheGround_AcceleratesToTopSpeedRunsAndFrictionStopsIt()
    {
        var p = Start();
        Game.Run("30 right");
        // An acceleration of 0.046875 px a tick over 30 ticks gives 1.40625 px.
        Assert.Equal(30 * Px(0.046875f), F("groundSpeed"), 6);
        Assert.Equal("walk", p.attachedAnim.playing);
        Game.Run("110 right");
        // Top speed 6 px takes 6 / 0.046875 = 128 ticks, inside the 140 run so far. The slope from
        // (10, 0) to (14, 1) brings the player up to y 1 + 0.625.
        Assert.Equal(Px(6), F("groundSpeed"), 6);
        Assert.Equal("run", p.attachedAnim.playing);
        Assert.True(Pos().x > 14 && Math.Abs(Pos().y - 1.625f) < 0.01f, "up the slope onto the plateau: " + Pos());
        Game.Run("1");
        // One frame without input takes off one friction step of 0.046875.
        Assert.Equal(Px(6 - 0.046875f), F("groundSpeed"), 6);
        Game.Run("140");
        // 5.953125 / 0.046875 = 127 more frames reach 0, within the 140.
        Assert.Equal(0, F("groundSpeed"));
        Assert.Equal("idle", p.attachedAnim.playing);
        Assert.Contains("Animation Changed: Run", Engine.Logged);
    }

    [Fact]
    public void RunningOnTheGround_PressingBackAtSpeedBrakesWithSoundAndAnimationThenTurns()
    {
        var p = Start();
        Game.Run("160 right");
        Assert.DoesNotContain("brake", p.audio.played);
        Game.Run("1 left");
        Assert.Equal("brake", p.audio.played.Last());
        Assert.Equal("brake", p.attachedAnim.playing);
        // One brake of 0.5 px a tick takes the speed to 6 - 0.5.
        Assert.Equal(Px(6 - 0.5f), F("groundSpeed"), 6);
        Game.Run("11 left");
        // Ten more brakes leave 0.5 px. The eleventh would reach 0, and the expected -0.5 px shows
        // that the speed then jumps past zero to the braking value.
        Assert.Equal(-Px(0.5f), F("groundSpeed"), 6);
        Game.Run("1 left");
        // One more frame turns the player to face left and walk.
        Assert.Equal(-1f, F("facingDirection"));
        Assert.Equal("walk", p.attachedAnim.playing);
    }

    // ---- Slopes, walls and loops ----

    [Fact]
    public void SlopesWallsAndLoops_RunningAtTopSpeedGoesRoundTheLoop()
    {
        var p = Start(82);
        p.groundLayer = 2; // as the layer switch at x 56 leaves it
        // 130 ticks is past the 128 needed for top speed.
        Game.Run("130 right");
        Assert.Equal(Px(6), F("groundSpeed"), 6);
        var modes = new List<float> { p.angleMode };
        // At 6 px, or 0.1875 units, a tick, 100 frames give up to 18.75 units to go round the loop
        // and out past x 100. The player must stay on the ground every frame, and each change of
        // angle mode is kept once, in order.
        for (int i = 0; i < 100 && Pos().x < 100; i++)
        {
            Game.Run("1 right");
            Assert.True(Get<bool>("onGround"), "left the ground at " + Pos());
            if (p.angleMode != modes.Last()) modes.Add(p.angleMode);
        }
        Assert.Equal(new float[] { 0, 90, 180, 270, 0 }, modes);
        Assert.True(Pos().x > 99, "exits to the right: " + Pos());
        Assert.Equal(0.625f, Pos().y, 3);
        // After the loop the ground layer is back to 1.
        Assert.Equal(1, p.groundLayer);
    }

    [Fact]
    public void SlopesWallsAndLoops_RunningIntoAWallStopsAndPushes()
    {
        var p = Start(33);
        Game.Run("40 right");
        // The player stops with its 11 px side against the wall face at x 34: 34 - 0.34375 =
        // 33.65625.
        Assert.Equal(34 - 11 / 32f, Pos().x, 4);
        Assert.Equal(0, F("groundSpeed"));
        Assert.Equal("push", p.attachedAnim.playing);
        Assert.Contains("Animation Changed: Push", Engine.Logged);
    }

    [Fact]
    public void SlopesWallsAndLoops_StandingPastACliffEdgeBalances()
    {
        var p = Start(50.1f); // the floor ends at x 50, over the pit
        Game.Run("5");
        // The player's centre is 0.1 past the edge, yet it stays on the ground and balances.
        Assert.True(Get<bool>("onGround"));
        Assert.Equal("balance", p.attachedAnim.playing);
        Assert.Contains("Animation Changed: Balance", Engine.Logged);
    }

    [Fact]
    public void SlopesWallsAndLoops_TooSlowOnAVerticalWallFallsOff()
    {
        var p = Start(92);
        p.groundLayer = 2;
        // At 5.5 px, and slowing as it climbs the loop, the player reaches the vertical mode but
        // lacks the speed to stay on it.
        Game.Set(p, "groundSpeed", Px(5.5f));
        bool onWall = false;
        for (int i = 0; i < 80 && State() == "StateGround"; i++)
        {
            Game.Run("1");
            onWall |= p.angleMode == 90;
        }
        Assert.Equal("StateAir", State());
        Assert.True(onWall);
        Assert.Equal(90, p.groundAngleDegrees, 3); // the wall it fell from
        Assert.Equal(0, p.angleMode);
        // It drops off below 2.5 px a tick, keeps the 90 degree angle it fell from and goes back
        // to mode 0.
        Assert.True(Math.Abs(F("groundSpeed")) < Px(2.5f));
    }

    [Fact]
    public void SlopesWallsAndLoops_TooSlowOnSteepGroundSlidesBackDown()
    {
        var p = Start(92);
        p.groundLayer = 2;
        // At 4.5 px it slows on the steep slope before reaching the wall, slides, and runs back
        // down while staying on the ground.
        Game.Set(p, "groundSpeed", Px(4.5f));
        bool slid = false;
        for (int i = 0; i < 80; i++)
        {
            Game.Run("1");
            Assert.True(Get<bool>("onGround"));
            slid |= p.angleMode == 90 && F("sliding") > 0;
        }
        Assert.True(slid, "a slide started on the 63 degree slope");
        Assert.True(F("groundSpeed") < 0, "sliding back");
        Assert.True(Pos().x < 96.5f);
    }

    // ---- Jumping ----

    // A block as the editor makes one, from its prefab, under the zone's blocks.
    static Transform Block(float x0, float x1, float y0, float y1)
    {
        var editor = Engine.Find<LevelEditorScript>();
        // Centres the prefab between the given edges and sizes its collider to them, 64 deep like
        // the editor's blocks. Parenting it under the zone controller makes it one of the zone's
        // blocks.
        var block = (Transform)UnityEngine.Object.Instantiate(editor.blockObject, new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0), Quaternion.identity);
        block.parent = editor.zoneController;
        block.GetComponent<BoxCollider>().size = new Vector3(x1 - x0, y1 - y0, 64);
        return block;
    }

    // Puts the player on the ground in an angle mode, moving at the given speed.
    static void OnSurface(PlayerScript p, float x, float y, float mode, float speed)
    {
        p.transform.position = new Vector3(x, y, 0);
        p.angleMode = mode;
        // groundAngle in radians matches the mode: mode 180 gives pi.
        p.groundAngle = mode * Mathf.Deg2Rad;
        Game.Set(p, "groundSpeed", Px(speed));
    }

    [Fact]
    public void SlopesWallsAndLoops_OnACeilingABlockHangingDownAheadIsAWall()
    {
        var p = Start();
        Block(110, 130, 6, 7);
        Block(120, 121, 5, 7);
        Game.Run("1");
        // The player hangs upside down with its centre 20 px below the ceiling's bottom at y 6.
        // The hanging block spans x 120 to 121 and y 5 to 7.
        OnSurface(p, 125, 6 - 0.625f, 180, 6);
        // Moving left from 125 at 0.1875 units a tick, the 3.66 units to the hanging block take
        // about 20 frames. The loop ends once the player leaves the ground.
        for (int i = 0; i < 40 && State() == "StateGround"; i++) Game.Run("1");
        // Stopped at the block's side, still under the ceiling, and too slow to stay up there.
        Assert.Equal(121 + 11 / 32f, Pos().x, 3);
        Assert.Equal(6 - 0.625f, Pos().y, 3);
        Assert.Equal("StateAir", State());
    }

    [Fact]
    public void PassThroughPlatforms_OnACeilingAThruBlockBelowIsNeitherWallNorGround()
    {
        var p = Start();
        Block(110, 130, 6, 7);
        // The thru block's top at 4.875 lies within the 20 px below the player's centre at 5.375,
        // which reach down to 4.75. Even so, it must neither block the player nor become its
        // ground.
        Block(110, 130, 4.5f, 4.875f).GetComponent<TerrainBlockInit>().thru = true;
        Game.Run("1");
        OnSurface(p, 125, 6 - 0.625f, 180, 6);
        Game.Run("10");
        Assert.Equal("StateGround", State());
        Assert.Equal(6 - 0.625f, Pos().y, 3);
        // Ten frames at 0.1875 units carry the player about 1.9 units left, past 124.
        Assert.True(Pos().x < 124);
    }

    [Fact]
    public void SlopesWallsAndLoops_OnALeftWallTheBoxReachesTheWallSide()
    {
        var p = Start();
        Block(110, 111, 0, 10);
        Game.Run("1");
        // In mode 270 the wall is on the player's left, and the centre starts 21 px from the wall
        // side at x 111.
        OnSurface(p, 111 + 21 / 32f, 5, 270, 6);
        Game.Run("1");
        Assert.True(Get<bool>("onGround"));
        // After one frame the centre sits 20 px from the wall, the same 20 px it keeps above the
        // ground when standing.
        Assert.Equal(111 + 20 / 32f, Pos().x, 3);
    }

    [Fact]
    public void Jumping_AJumpsUpAndLandsBackOnTheGround()
    {
        var p = Start();
        Game.Run("1 A");
        Assert.Equal(Px(6.5f), F("ySpeed"), 6);
        Assert.Equal("spin", p.attachedAnim.playing);
        Assert.Equal("jump", p.audio.played.Last());
        float top = 0;
        // Rising takes 6.5 / 0.21875, about 30 frames, and falling about as long, so 70 frames
        // cover the landing.
        for (int i = 0; i < 70; i++)
        {
            Game.Run("1 A");
            top = Math.Max(top, Pos().y);
        }
        Assert.InRange(top, 0.625f + 2.8f, 0.625f + 3.2f); // 6.5^2 / (2 * 0.21875) px, about 3 units
        Assert.Equal("StateGround", State());
        Assert.Equal(0.625f, Pos().y, 3);
        Assert.Equal("idle", p.attachedAnim.playing);
    }

    [Fact]
    public void Jumping_ReleasingAEarlyCapsRisingSpeedAtTheReleaseForce()
    {
        Start();
        Game.Run("1 A");
        // After 4 held frames ySpeed is 6.5 - 3 * 0.21875 = 5.84375 px, above the 4 px release
        // cap.
        Game.Run("3 A");
        Assert.True(F("ySpeed") > Px(4));
        Game.Run("1");
        // Releasing A cuts the speed to 4 px, and gravity takes 0.21875 in the same frame.
        Assert.Equal(Px(4 - 0.21875f), F("ySpeed"), 6);
    }

    [Fact]
    public void Jumping_HoldingADirectionInTheAirAcceleratesByAirAccel()
    {
        Start();
        Game.Run("1 A");
        Game.Run("10 A right");
        // 10 * 0.09375 = 0.9375 px a tick.
        Assert.Equal(10 * Px(0.09375f), F("xSpeed"), 6);
    }

    [Fact]
    public void Jumping_AWallStopsThePlayerInTheAir()
    {
        Start(33);
        Game.Run("40 right");
        // The player first pushes against the wall at 33.65625, then jumps and holds right for 7
        // frames.
        Game.Run("1 right A");
        Game.Run("6 right A");
        Assert.Equal("StateAir", State());
        Assert.True(Pos().y > 1.5f);
        Assert.Equal(34 - 11 / 32f, Pos().x, 4);
        Assert.Equal(0, F("xSpeed"));
    }

    [Fact]
    public void Jumping_ACeilingStopsThePlayerInTheAir()
    {
        Start(95.5f); // inside the loop, under its top block (bottom at y 4)
        Game.Run("1 A");
        float top = 0;
        for (int i = 0; i < 30; i++)
        {
            Game.Run("1 A");
            top = Math.Max(top, Pos().y);
        }
        // The centre stops 20 px under the block's bottom at y 4, at 3.375.
        Assert.Equal(4 - 20 / 32f, top, 4);
        Assert.True(F("ySpeed") < 0);
    }

    // ---- Rolling ----

    [Fact]
    public void Rolling_DownWhileMovingRollsSlowsByRollFrictionAndUnrollsWhenSlow()
    {
        var p = Start(22);
        // 40 frames of 0.046875 give 1.875 px before the roll.
        Game.Run("40 right");
        Game.Run("1 down");
        Assert.Equal("StateRoll", State());
        Assert.Equal("spin", p.attachedAnim.playing);
        Assert.Equal("roll", p.audio.played.Last());
        float before = F("groundSpeed");
        Game.Run("10");
        // Rolling friction of 0.0234375, half the running acceleration, over 10 frames takes off
        // 0.234375 px.
        Assert.Equal(before - 10 * Px(0.0234375f), F("groundSpeed"), 6);
        Game.Run("60");
        Assert.Equal("StateGround", State());
        Assert.False(Get<bool>("spinning"));
        Assert.InRange(F("groundSpeed"), 0, Px(0.5f));
        // The Stand change must come after the Roll change in the log.
        Assert.Contains("Animation Changed: Stand", Engine.Logged.SkipWhile(l => l != "Animation Changed: Roll"));
    }

    [Fact]
    public void Rolling_UphillSlowsByRollFrictionPlusTheUphillSlopeFactor()
    {
        var p = Start(92);
        p.groundLayer = 2;
        Game.Set(p, "groundSpeed", Px(5));
        Game.Run("1 down");
        Assert.Equal("StateRoll", State());
        // the loop's first block rises 0.5 over 1: 26.57 degrees
        float expected = -Px(0.0234375f) - Px(20 / 256f) * (float)Math.Sin(Math.Atan2(0.5, 1));
        int checkedFrames = 0;
        // The expected change per frame is -0.0234375 - 0.078125 * sin(26.57°) = -0.0234375 -
        // 0.0349, about -0.0584 px. Only frames on that exact slope are checked, while the mode
        // stays 0, and at least three must be.
        for (int i = 0; i < 40 && p.angleMode == 0; i++)
        {
            float before = F("groundSpeed");
            Game.Run("1");
            if (Math.Abs(p.groundAngleDegrees - 26.565f) < 0.01f)
            {
                Assert.Equal(expected, F("groundSpeed") - before, 6);
                checkedFrames++;
            }
        }
        Assert.True(checkedFrames >= 3, "rolled up the slope for " + checkedFrames + " frames");
    }

    // ---- Looking up and down ----

    [Fact]
    public void LookingUpAndDown_UpOrDownWhileStandingLooksAndReleasingStands()
    {
        var p = Start();
        Game.Run("10 up");
        Assert.Equal("StateLookUp", State());
        Assert.Equal("lookUp", p.attachedAnim.playing);
        Game.Run("2");
        Assert.Equal("StateGround", State());
        Assert.Equal("idle", p.attachedAnim.playing);
        Game.Run("10 down");
        Assert.Equal("StateLookDown", State());
        Assert.Equal("lookDown", p.attachedAnim.playing);
        // One Look change for up and one for down.
        Assert.Equal(2, Engine.Logged.Count(l => l == "Animation Changed: Look"));
        // Looking does not move the player from its start x of 2.
        Assert.Equal(2f, Pos().x, 4);
    }

    // ---- Spin dash ----

    static void Rev(int presses)
    {
        Game.Run("5 down");
        // Each press is a frame with A and then a frame without it, so the next A counts as a new
        // press while down stays held.
        for (int i = 0; i < presses; i++) Game.Run("1 down A\n1 down");
    }

    [Fact]
    public void SpinDash_DownThenAChargesAndReleasingDownLaunchesARoll()
    {
        var p = Start();
        Rev(2);
        Assert.Equal("StateSpinDash", State());
        Assert.Equal(9, Get<int>("spinDashStrength"));
        Assert.Equal(new[] { "spinDashRev", "spinDashRev" }, p.audio.played);
        Assert.Equal(1.125f, p.audio.pitch); // each press raises the rev's pitch by 1/8
        Assert.Equal(0, F("groundSpeed"));
        Game.Run("1");
        Assert.Equal("StateRoll", State());
        // The release speed in px equals the strength: Px(9) = 0.28125 units a tick.
        Assert.Equal(Px(9), F("groundSpeed"), 6);
        Assert.Equal("spinDashRelease", p.audio.played.Last());
        Assert.Equal("spin", p.attachedAnim.playing);
        Game.Run("20");
        Assert.True(Pos().x > 5, "rolled away: " + Pos());
    }

    [Fact]
    public void SpinDash_StrengthCapsAtTwelve()
    {
        Start();
        Rev(8);
        Assert.Equal(12, Get<int>("spinDashStrength"));
        Game.Run("1");
        // Px(12) = 0.375 units a tick.
        Assert.Equal(Px(12), F("groundSpeed"), 6);
    }

    // ---- Underwater constants ----

    [Fact]
    public void UnderwaterConstants_UnderwaterTopSpeedJumpForceAndGravity()
    {
        var p = Start();
        p.ChangePlayerConstants("Underwater");
        // 135 frames reach the underwater top speed of 3 px.
        Game.Run("135 right");
        Assert.Equal(Px(3), F("groundSpeed"), 6);
        float y = Pos().y;
        Game.Run("1 A");
        Assert.Equal(Px(3.5f), F("ySpeed"), 6);
        Game.Run("1 A");
        // Underwater gravity takes 0.0625 a frame.
        Assert.Equal(Px(3.5f - 0.0625f), F("ySpeed"), 6);
        Game.Run("10 A");
        Assert.True(Pos().y > y + 0.5f, "went up: " + Pos());
    }

    [Fact]
    public void UnderwaterConstants_DefaultRestoresTheConstants()
    {
        var p = Start();
        p.ChangePlayerConstants("Underwater");
        p.ChangePlayerConstants("Default");
        // 140 frames again reach 6 px, which takes 128.
        Game.Run("140 right");
        Assert.Equal(Px(6), F("groundSpeed"), 6);
        Game.Run("1 A");
        Assert.Equal(Px(6.5f), F("ySpeed"), 6);
        Game.Run("1 A");
        Assert.Equal(Px(6.5f - 0.21875f), F("ySpeed"), 6);
    }
}
