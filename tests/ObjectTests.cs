/*
 * Exercises the zone's objects end to end through the Game harness: each test starts a fresh zone
 * or loads a level, moves the player with Place, advances frames with input strings via Game.Run
 * or Wait, then reads private fields through Game.Get and checks state names, animations, sounds,
 * log lines and GUI draws. Tests share the engine's static scene, Game.Player and the
 * InitialiseGame checkpoint fields, so the class sits in the "engine" xUnit collection, which
 * keeps these tests from running in parallel with others in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The objects along the zone's course (see example/Levels.cs for where they stand).
[Collection("engine")]
public class ObjectTests
{
    /// <summary>
    /// Sets only the position of Game.Player, with z always 0; speed and state stay as they were,
    /// so a placed player keeps whatever velocity it had.
    /// </summary>
    static void Place(float x, float y) { Game.Player.transform.position = new Vector3(x, y, 0); }

    /// <summary>
    /// Reads a private float and multiplies it by 32, so a stored 0.25 reads as 8. Tests set speeds
    /// as n/32 for the same reason: 6/32f reads back as 6.
    /// </summary>
    static float Px(object o, string field) { return Game.Get<float>(o, field) * 32; }

    static int Rings(PlayerScript p) { return Game.Get<int>(p, "ringCount"); }

    // Live scene objects of that name (clones are named "<prefab>(Clone)").
    static List<GameObject> Named(string name)
    {
        // Reads the engine's private static "scene" list by reflection. The result is a snapshot,
        // and its entries later compare equal to null once destroyed, which is how tests check
        // that effects have gone.
        var scene = (List<GameObject>)typeof(Engine).GetField("scene", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return scene.Where(g => g.name == name).ToList();
    }

    static Animation SpringAt(float x, float y)
    {
        // Searches a 0.1 radius masked to the spring layer alone. Single throws unless exactly one
        // spring collider is there, so the coordinates must land on a spring.
        return Physics.OverlapSphere(new Vector3(x, y, 0), 0.1f, 1 << Levels.SpringLayer).Single().animation;
    }

    // Runs frames holding the inputs until the condition holds; fails if it does not within max frames.
    static void Wait(Func<bool> done, int max, string input = "")
    {
        // The condition is checked before each frame, so nothing runs if it already holds. The
        // assert fails once i reaches max, so at most max frames run.
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < max, "condition not reached in " + max + " frames");
            // "1 " plus the input means one frame with those buttons held; an empty input runs one
            // frame with none.
            Game.Run("1 " + input);
        }
    }

    /// <summary>
    /// Sets the ring count first, then puts the player 0.5 to the right of the badnik at standing
    /// height and runs one frame so the contact happens in that frame. Being on the right is why
    /// the knockback xSpeed is positive.
    /// </summary>
    static void HitBadnik(PlayerScript p, int rings)
    {
        Game.Set(p, "ringCount", rings);
        var b = Engine.Find<BadnikScript>();
        Place(b.transform.position.x + 0.5f, 0.625f);
        Game.Run("1");
    }

    // ---- Springs ----

    [Fact]
    public void Springs_FloorSpringLaunchesUpWallSpringPushesBackUnderControlLock()
    {
        var p = Game.StartZone();
        Place(107.2f, 0.625f);
        // Walks right into the floor spring until the launch; ySpeed then reads exactly 8.
        Wait(() => Px(p, "ySpeed") > 0, 40, "right");
        Assert.Equal(8f, Px(p, "ySpeed"));
        Assert.Equal("StateAir", Game.State(p));
        Assert.Equal("spring", p.attachedAnim.playing);
        Assert.Equal("springBoard", p.audio.played.Last());
        Assert.Equal(new[] { "SpringHit" }, SpringAt(107.5f, 0.25f).played);
        // Twenty more frames must carry the player above y 3, showing a real launch.
        Game.Run("20 right");
        Assert.True(p.transform.position.y > 3);

        // StartZone again gives a fresh player for the wall-spring half.
        p = Game.StartZone();
        Place(1.2f, 0.625f);
        // Walking left into the wall spring flips groundSpeed to +8 and facing to 1.
        Wait(() => Px(p, "groundSpeed") > 0, 45, "left");
        Assert.Equal(8f, Px(p, "groundSpeed"));
        Assert.Equal(1f, Game.Get<float>(p, "facingDirection"));
        Assert.Equal(new[] { "SpringHit" }, SpringAt(-0.5f, 1).played);
        // Holding left for 12 frames leaves speed above 7, so the lock covers those frames; after
        // 24 frames speed is below 6, so by then the lock has ended and left brakes.
        Game.Run("12 left");
        Assert.True(Px(p, "groundSpeed") > 7, "left is ignored during the control lock");
        Game.Run("12 left");
        Assert.True(Px(p, "groundSpeed") < 6, "left brakes once the lock ends");
    }

    [Fact]
    public void Springs_WallSpringHitInTheAirFacesThePush()
    {
        var p = Game.StartZone();
        // Thirty frames of running left, then a jump with left held, so the wall spring is met in
        // the air.
        Game.Run("30 left");
        Wait(() => Px(p, "xSpeed") > 0, 30, "left A");
        Assert.Equal("StateAir", Game.State(p));
        Assert.True(Px(p, "groundSpeed") < 0, "groundSpeed is left over from the run-up");
        Assert.Equal(8f, Px(p, "xSpeed"));
        Assert.Equal(1f, Game.Get<float>(p, "facingDirection"));
    }

    [Fact]
    public void Springs_SpringFiredWhileOnAWallLeavesAngleModeZeroAndLandsOnTheFloor()
    {
        var p = Game.StartZone();
        Place(0.625f, 1.5f); // running up the right face of the wall spring
        // angleMode 270 with a negative groundSpeed puts the player running up the wall, so the
        // one frame below fires the spring from that pose.
        p.angleMode = 270;
        Game.Set(p, "groundSpeed", -4 / 32f);
        Game.Run("1");
        Assert.Equal("StateAir", Game.State(p));
        Assert.Equal(8f, Px(p, "xSpeed"));
        // angleMode must be 0 both right after the launch and after landing; otherwise the player
        // would land still in wall mode.
        Assert.Equal(0f, p.angleMode);
        Wait(() => Game.State(p) == "StateGround", 30);
        Assert.Equal(0f, p.angleMode);
        Assert.Equal(0.625f, p.transform.position.y, 3);
    }

    // ---- Pass-through platforms and layers ----

    [Fact]
    public void PassThroughPlatformsAndLayers_JumpThroughFromBelowLandOnTopAndCrossToLayerTwo()
    {
        var p = Game.StartZone();
        // Jumping from below must pass up through the platform, then land on its top: 3 plus the
        // 0.625 standing offset gives 3.625.
        Place(30, 0.625f); // under the thru platform (x 28..32, y 2.5..3)
        Game.Run("1 A");
        Wait(() => Px(p, "ySpeed") < 0, 40, "A");
        Assert.True(p.transform.position.y > 3.5f, "passes up through the platform");
        Wait(() => Game.State(p) == "StateGround", 20, "A");
        Assert.Equal(3.625f, p.transform.position.y, 3);

        p = Game.StartZone();
        Place(55, 0.625f); // left of the layer switch at 56; floor 58..68 is layer 2, wall 62..63 layer 1
        // Walking right across the switch at 56 puts the player on layer 2, so the layer-1 wall at
        // 62..63 is passed and x exceeds 64 on the floor.
        Wait(() => p.transform.position.x > 64, 150, "right");
        Assert.Equal(2, p.groundLayer);
        Assert.Equal(0.625f, p.transform.position.y, 3);
        Assert.Equal("StateGround", Game.State(p));
    }

    [Fact]
    public void PassThroughPlatformsAndLayers_LayerSwitchGivesTheLeftLayerOnItsLeftSide()
    {
        var p = Game.StartZone();
        // Starting just right of the switch gives layer 2; walking left past 55.5 must give layer
        // 1.
        Place(56.4f, 0.625f);
        Game.Run("1");
        Assert.Equal(2, p.groundLayer);
        Wait(() => p.transform.position.x < 55.5f, 60, "left");
        Assert.Equal(1, p.groundLayer);
    }

    // ---- Corkscrew ----

    [Fact]
    public void Corkscrew_AtSpeedCarriesThePlayerRoundTheTubeAndOut()
    {
        var p = Game.StartZone();
        Place(68.5f, 0.625f); // the corkscrew trigger spans x 70..80, y 0..4, twists 360
        // 6/32 reads as speed 6, fast enough to enter; the next test shows 3 is not.
        Game.Set(p, "groundSpeed", 6 / 32f);
        Wait(() => Game.State(p) == "StateCorkscrew", 20, "right");
        Wait(() => p.transform.position.x >= 75, 40, "right");
        // At x 75, half of the 70..80 span, a 360 twist gives about 180 degrees, the top of the
        // tube.
        Assert.InRange(p.corkscrewAngle, 170, 190);
        Assert.InRange(p.transform.position.y, 3.3f, 3.55f); // at the top of the tube
        Wait(() => Game.State(p) == "StateGround", 40, "right");
        Assert.True(p.transform.position.x > 79.5f);
        // Leaving at speed logs the escape line, and one frame later the player stands at floor
        // height.
        Assert.Contains("Escaped Corkscrew!", Engine.Logged);
        Game.Run("1 right");
        Assert.Equal(0.625f, p.transform.position.y, 3);
    }

    [Fact]
    public void Corkscrew_EnteredTooSlowIsIgnored()
    {
        var p = Game.StartZone();
        Place(68.5f, 0.625f);
        Game.Set(p, "groundSpeed", 3 / 32f);
        // Thirty frames with no input: the player coasts past 70.5 but never enters, and
        // corkscrewAngle stays 0.
        Game.Run("30");
        Assert.True(p.transform.position.x > 70.5f);
        Assert.Equal("StateGround", Game.State(p));
        Assert.Equal(0f, p.corkscrewAngle);
        Assert.Equal(0.625f, p.transform.position.y, 3);
    }

    [Fact]
    public void Corkscrew_SlowingInsideDropsThePlayerOut()
    {
        var p = Game.StartZone();
        Place(68.5f, 0.625f);
        Game.Set(p, "groundSpeed", 6 / 32f);
        Game.Run("15 right");
        Assert.Equal("StateCorkscrew", Game.State(p));
        // Holding left inside the tube slows the player until it drops out into StateAir and logs
        // the fall; after 60 more frames it is back on the floor.
        Wait(() => Game.State(p) != "StateCorkscrew", 20, "left");
        Assert.Equal("StateAir", Game.State(p));
        Assert.Contains("Fell from Corkscrew!", Engine.Logged);
        Game.Run("60");
        Assert.Equal(0.625f, p.transform.position.y, 3);
    }

    // ---- Rings ----

    [Fact]
    public void Rings_RunningThroughThreeRingsGathersEachOnce()
    {
        var p = Game.StartZone();
        // Collects all colliders within 1.6 of (5, 0.75) on every layer (mask -1) and keeps those
        // carrying a RingScript; exactly three rings must stand there.
        var rings = Physics.OverlapSphere(new Vector3(5, 0.75f, 0), 1.6f, -1).Select(c => c.GetComponent<RingScript>()).Where(r => r != null).ToList();
        Assert.Equal(3, rings.Count);
        Game.Run("80 right");
        Assert.Equal(3, Rings(p));
        // Single requires exactly one GUI draw at the HUD ring rectangle, and its text must read
        // 3.
        Assert.Equal("3", Engine.GuiDrawn.Single(d => d.rect.Equals(p.hudRingsRect)).text);
        foreach (var r in rings)
        {
            Assert.Equal(new[] { "ring" }, r.audio.played);
            Assert.False(r.renderer.enabled);
            // Each gathered ring loses its collider and is hidden, so it cannot be gathered twice.
            Assert.True(r.collider == null);
        }
        var sparkles = Named("Sparkle(Clone)");
        Assert.Equal(3, sparkles.Count);
        Assert.All(sparkles, s => Assert.True(s.particleEmitter.particleCount > 0));
        // Seventy more frames destroy the rings and their sparkles, while the count stays at 3.
        Game.Run("70 right");
        Assert.All(rings, r => Assert.True(r == null));
        Assert.All(sparkles, s => Assert.True(s == null));
        Assert.Equal(3, Rings(p));
    }

    // ---- Getting hurt ----

    [Fact]
    public void GettingHurt_BadnikKnocksBackFlashesAndScattersTheRings()
    {
        var p = Game.StartZone();
        HitBadnik(p, 3);
        Assert.Equal("StateHurt", Game.State(p));
        // Knockback is 2 to the right and 4 upward, with ySpeed compared to 3 decimals.
        Assert.Equal(2f, Px(p, "xSpeed")); // away from the badnik, which is on its left
        Assert.Equal(4f, Px(p, "ySpeed"), 3);
        Assert.Equal("hurt", p.attachedAnim.playing);
        Assert.Equal("ringLoss", p.audio.played.Last());
        Assert.Equal(0, Rings(p));
        var lost = Named("Lost Ring(Clone)");
        Assert.Equal(3, lost.Count);
        Wait(() => Game.State(p) == "StateGround", 60);
        // Single requires exactly one child under attachedMesh; its renderer is the one toggled
        // while flashing.
        var body = p.attachedMesh.Cast<Transform>().Single().renderer;
        bool shown = body.enabled;
        Game.Run("1");
        // Visibility must change on the next frame; after 130 more it must be shown steadily.
        Assert.NotEqual(shown, body.enabled); // flashing
        Game.Run("130");
        Assert.True(body.enabled);
        Game.Run("80");
        Assert.True(lost.All(r => r == null), "lost rings vanish after 4.2 s");
    }

    [Fact]
    public void GettingHurt_AtMost32LostRingsScatterAndAllRingsAreLost()
    {
        var p = Game.StartZone();
        HitBadnik(p, 40);
        // Forty rings scatter only 32, yet the count still drops to 0.
        Assert.Equal(32, Named("Lost Ring(Clone)").Count);
        Assert.Equal(0, Rings(p));
    }

    [Fact]
    public void GettingHurt_LostRingsCannotBeGatheredFor64TicksThenCan()
    {
        var p = Game.StartZone();
        HitBadnik(p, 3);
        var lost = Named("Lost Ring(Clone)");
        Game.Run("30");
        // Thirty frames after the hit the rings have touched the player without being gathered.
        Assert.Equal(0, Rings(p)); // they sprang from the player and touched it
        // Position is read at placement time because the lost rings keep moving.
        Place(lost[0].transform.position.x, lost[0].transform.position.y);
        Game.Run("1");
        Assert.Equal(0, Rings(p));
        // The hit frame, 30, 1 and 35 frames make 67 since the hit, beyond 64, so touching the
        // second ring now gathers it and removes its collider.
        Game.Run("35");
        Place(lost[1].transform.position.x, lost[1].transform.position.y);
        Game.Run("1");
        Assert.Equal(1, Rings(p));
        Assert.True(lost[1].collider == null);
    }

    [Fact]
    public void GettingHurt_HitWhileFlashingIsIgnored()
    {
        var p = Game.StartZone();
        // With one ring the player survives at 0 rings; a second hit while flashing would
        // otherwise kill, so no die animation proves it was ignored.
        HitBadnik(p, 1);
        Game.Run("60");
        Assert.True(Game.Get<float>(p, "flashing") > 0);
        var b = Engine.Find<BadnikScript>();
        Place(b.transform.position.x, 0.625f);
        Game.Run("3");
        Assert.Equal("StateGround", Game.State(p));
        Assert.DoesNotContain("die", p.attachedAnim.played);
    }

    [Fact]
    public void GettingHurt_LostRingBouncesOnTheSlopeSurface()
    {
        var p = Game.StartZone();
        // Over the middle of the type-1 slope x 10..14, y 0..1, whose surface there is at y 0.5.
        var ring = (Transform)UnityEngine.Object.Instantiate(p.lostRingObject, new Vector3(12, 1.5f, 0), Quaternion.identity);
        var script = ring.GetComponent<LostRingScript>();
        Wait(() => script.ySpeed > 0, 60);
        // On the frame the ring first moves up it sits at 0.75, 0.25 above the surface, and five
        // frames later it has risen further.
        Assert.Equal(0.75f, ring.position.y, 3); // the ring's radius above the surface
        Game.Run("5");
        Assert.True(ring.position.y > 0.75f);
    }

    // ---- Dying and respawning ----

    [Fact]
    public void DyingAndRespawning_HitWithNoRingsDiesFadesAndRestartsAtTheCheckpoint()
    {
        var p = Game.StartZone();
        Place(7.5f, 0.625f);
        // One frame at x 7.5 touches checkpoint 1, whose position is kept in InitialiseGame
        // statics that outlive the reload.
        Game.Run("1"); // checkpoint 1 at (8, 1)
        HitBadnik(p, 0);
        Assert.Equal("StateDead", Game.State(p));
        Assert.Equal("die", p.attachedAnim.playing);
        Assert.Equal("hurt", p.audio.played.Last());
        // The camera target is cleared so the camera stops following the dying player.
        Assert.True(p.cameraFollow.cameraTarget == null);
        Game.Run("150");
        Assert.True(Engine.GuiDrawn.Single(d => d.text == "fade").alpha > 0.1f);
        Assert.True(p != null);
        // After 250 frames the player object is destroyed and level 1 is reloaded, with the new
        // Game.Player placed at the stored checkpoint.
        Game.Run("100");
        Assert.True(p == null);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(new Vector3(8, 1, 0), Game.Player.transform.position);
    }

    [Fact]
    public void DyingAndRespawning_FallingBelowTheZoneKills()
    {
        var p = Game.StartZone();
        Place(51.5f, 0.625f); // over the pit (x 50..53)
        Game.Run("70");
        Assert.Equal("StateDead", Game.State(p));
        Assert.Equal("die", p.attachedAnim.playing);
    }

    [Fact]
    public void DyingAndRespawning_TimeOverAt59999Kills()
    {
        var p = Game.StartZone();
        Game.Set(p, "timer", 599.9f);
        // Four frames from 599.9 leave the player alive; four more kill it, and the HUD then shows
        // 9:59:99.
        Game.Run("4");
        Assert.Equal("StateGround", Game.State(p));
        Game.Run("4");
        Assert.Equal("StateDead", Game.State(p));
        Assert.Contains("9:59:99", Game.Hud);
    }

    // ---- Destroying a badnik ----

    [Fact]
    public void DestroyingABadnik_RollingIntoItDestroysItAndItsEffectsGoAfterTheirLives()
    {
        var p = Game.StartZone();
        var b = Engine.Find<BadnikScript>();
        Place(b.transform.position.x - 2, 0.625f);
        Game.Set(p, "groundSpeed", 6 / 32f);
        // One frame holding down at speed 6 starts a roll.
        Game.Run("1 down");
        Assert.Equal("StateRoll", Game.State(p));
        Wait(() => b.myMesh == null, 20);
        Assert.True(b.collider == null);
        Assert.Equal(new[] { "explode" }, b.audio.played);
        Assert.Equal("StateRoll", Game.State(p)); // no rings, yet not hurt
        // Single requires exactly one clone of each effect.
        var effects = new[] { "Explosion", "Animal", "Particle 1", "Particle 2" }.Select(n => Named(n + "(Clone)").Single()).ToList();
        // All four effects last 58 frames; two frames later the explosion and both particles are
        // gone but the animal remains for about 60 more, and the badnik object itself goes 30
        // frames after that.
        Game.Run("58");
        Assert.True(effects.All(e => e != null));
        Game.Run("2");
        Assert.True(effects[0] == null && effects[2] == null && effects[3] == null && effects[1] != null);
        Game.Run("60");
        Assert.True(effects[1] == null);
        Assert.True(b != null);
        Game.Run("30");
        Assert.True(b == null);
    }

    [Fact]
    public void DestroyingABadnik_JumpingOntoItFromAboveBounces()
    {
        var p = Game.StartZone();
        Game.Run("1 A");
        // Waits until falling faster than 2 downward before placing the player 1.1 above the
        // badnik.
        Wait(() => Px(p, "ySpeed") < -2, 60);
        var b = Engine.Find<BadnikScript>();
        Place(b.transform.position.x, b.transform.position.y + 1.1f);
        Game.Run("1");
        Assert.True(b.myMesh == null);
        Assert.True(Px(p, "ySpeed") > 0);
        Assert.Equal("StateAir", Game.State(p));
    }

    // ---- Checkpoints ----

    [Fact]
    public void Checkpoints_TouchingStoresNumberAndPositionPlaysAndLogs()
    {
        var p = Game.StartZone();
        var cp = Engine.Find<CheckPointScript>();
        Place(7.5f, 0.625f);
        Game.Run("1");
        Assert.Equal(1, InitialiseGame.checkPointNumber);
        Assert.Equal(new Vector3(8, 1, 0), InitialiseGame.checkPointPosition);
        Assert.Equal(new[] { "checkpoint" }, cp.audio.played);
        Assert.Equal("checkpointSpin", cp.animation.playing);
        Assert.Contains("Hit Checkpoint: 1!", Engine.Logged);
    }

    [Fact]
    public void Checkpoints_LevelEvents_ASecondTouchDoesNothing()
    {
        var p = Game.StartZone();
        // Touches the checkpoint, steps away and touches it again, then does the same with the
        // level-event trigger, three frames at each spot.
        foreach (var x in new[] { 7.5f, 3f, 7.5f, 23.8f, 26f, 23.8f })
        {
            Place(x, 0.625f);
            Game.Run("3");
        }
        // xUnit's Single with an expected value requires exactly one matching log line.
        Assert.Single(Engine.Logged, "Hit Checkpoint: 1!");
        Assert.Single(Engine.Find<CheckPointScript>().audio.played);
        Assert.Single(Engine.Logged, "level event!");
        Assert.Single(Engine.Find<LevelEventActionScript>().audio.played);
    }

    // ---- End sign ----

    [Fact]
    public void EndSign_TouchingStopsTheClockHoldsThePlayerPlaysAndLoadsTheNextLevel()
    {
        var p = Game.StartZone();
        var sign = Engine.Find<EndSignScript>();
        Place(123, 0.625f);
        Wait(() => sign.collider == null, 60, "right");
        Assert.Equal(new[] { "signSpin" }, sign.audio.played);
        Assert.Equal("signSpin", sign.signAnim.playing);
        float time = Game.Get<float>(p, "timer");
        // Through 200 frames of holding left the timer must not move, and x ends exactly 300/32
        // left of 125, at 115.625.
        Game.Run("200 left");
        Assert.Equal(time, Game.Get<float>(p, "timer"));
        Assert.Equal(125 - 300 / 32f, p.transform.position.x, 3);
        Game.Run("120");
        Assert.True(Engine.GuiDrawn.Single(d => d.text == "fade").alpha > 0.1f);
        Game.Run("100");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void EndSign_LevelNextLoadsLevelEndDelayPlusTwoSecondsAfterTheTouch()
    {
        Game.StartZone();
        var sign = Engine.Find<EndSignScript>();
        // A 1 second delay: the fade is still 0 58 frames after touching, the level is still 1
        // after 176 frames, and level 2 is loaded by frame 180.
        sign.levelEndDelay = 1;
        Place(124.5f, 0.625f);
        Game.Run("1");
        Assert.True(sign.collider == null);
        Game.Run("58");
        Assert.Equal(0f, Engine.GuiDrawn.Single(d => d.text == "fade").alpha);
        Game.Run("118");
        Assert.Equal(1, Application.loadedLevel);
        Game.Run("4");
        Assert.Equal(2, Application.loadedLevel);
    }

    // ---- Level events ----

    [Fact]
    public void LevelEvents_TouchingTheTriggerPerformsItsAction()
    {
        Game.StartZone();
        var action = Engine.Find<LevelEventActionScript>();
        Place(23, 0.625f);
        Game.Run("30 right");
        Assert.Contains("level event!", Engine.Logged);
        Assert.Equal("eventAnim", action.animation.playing);
        Assert.Equal(new[] { "event" }, action.audio.played);
    }

    // ---- Badnik patrol ----

    [Fact]
    public void BadnikPatrol_TrundlesLeftTurnsAtTheWallWithTheMeshEasingRound()
    {
        // At x 42 moving 0.03 left per frame, 61 frames give 42 - 1.83 = 40.17, with the mesh
        // facing z -1.
        Game.Load(1);
        var b = Engine.Find<BadnikScript>();
        Game.Run("61");
        Assert.Equal(42 - 0.03f * 61, b.transform.position.x, 2);
        Assert.Equal(-1f, b.myMesh.forward.z, 3);
        Wait(() => Game.State(b) == "StateTurn", 200); // at the wall x 34..35
        float x = b.transform.position.x;
        // It stops 11/32 right of the wall's face at 35 and flags hitWall.
        Assert.Equal(35 + 11 / 32f, x, 3);
        Assert.True(b.hitWall);
        // Eighteen frames into the turn the mesh faces sideways (z near 0) while the badnik stays
        // put; 28 more and it faces +1 and moves right.
        Game.Run("18");
        Assert.InRange(b.myMesh.forward.z, -0.2f, 0.2f);
        Assert.Equal(x, b.transform.position.x, 4);
        Game.Run("28");
        Assert.Equal(1f, b.myMesh.forward.z, 3);
        Assert.True(b.transform.position.x > x + 0.1f);
    }

    [Fact]
    public void BadnikPatrol_TurnsBackAtACliffEdgeThenWalksTheWayItFaces()
    {
        Game.StartZone();
        var b = Engine.Find<BadnikScript>();
        // Set just left of the pit, facing right at 0.03 per frame.
        b.transform.position = new Vector3(49, 0.625f, 0); // the pit starts at x 50
        Game.Set(b, "facingDirection", 1f);
        Game.Set(b, "groundSpeed", 0.03f);
        Wait(() => Game.State(b) == "StateTurn", 60);
        float x = b.transform.position.x;
        // It turns within 0.1 past the edge at 50, faces -1, and 56 frames later has walked more
        // than 0.3 back left at floor height without falling.
        Assert.InRange(x, 50, 50.1f);
        Assert.Equal(-1f, Game.Get<float>(b, "facingDirection"));
        Game.Run("56");
        Assert.True(b.transform.position.x < x - 0.3f);
        Assert.Equal(0.625f, b.transform.position.y, 3);
    }

    [Fact]
    public void BadnikPatrol_TurnsWhenItsTimerRunsOut()
    {
        Game.Load(1);
        var b = Engine.Find<BadnikScript>();
        b.transform.position = new Vector3(46, 0.625f, 0);
        // Still trundling after 239 frames, turning by 241 with hitWall false, so the turn comes
        // from its timer; it then faces 1 and moves right.
        Game.Run("239");
        Assert.Equal("StateTrundle", Game.State(b));
        Game.Run("2");
        Assert.Equal("StateTurn", Game.State(b));
        Assert.False(b.hitWall);
        Assert.Equal(1f, Game.Get<float>(b, "facingDirection"));
        float x = b.transform.position.x;
        Game.Run("50");
        Assert.True(b.transform.position.x > x + 0.2f);
    }
}
