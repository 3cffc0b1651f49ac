// The level builders: each creates, in code, the objects that level's scene would hold, with the real scripts
// from src/ and their public fields wired as the scene would wire them. Prefabs are kept out of the scene;
// art and sound are empty placeholders with a name.
using System;
using UnityEngine;

public static class Levels
{
    /// <summary>
    /// Layer numbers. Objects take the number itself as their layer, while the player and the level
    /// editor take masks made as 1 &lt;&lt; number. So TerrainLayer 8 gives the mask 256,
    /// SpringLayer 9 gives 512 and ZFollowLayer 10 gives 1024.
    /// </summary>
    public const int TerrainLayer = 8, SpringLayer = 9, ZFollowLayer = 10;

    /// <summary>
    /// Set by Register and read only when Zone builds the player, so Register has to run before
    /// level 1 is loaded for the flag to reach debugModeOn.
    /// </summary>
    static bool debug;

    /// <summary>
    /// Engine.LoadLevel calls the builder stored under the level index, so only 0, 1 and 2 can be
    /// loaded; any other index makes the dictionary lookup throw. Zone's end sign sends the game to
    /// 2, the credits.
    /// </summary>
    public static void Register(bool debugModeOn)
    {
        debug = debugModeOn;
        Engine.Levels[0] = Title;
        Engine.Levels[1] = Zone;
        Engine.Levels[2] = Credits;
    }

    /// <summary>
    /// A new GameObject adds itself to the running scene, so what this returns gets frame messages
    /// from the next frame unless Prefab takes it out. The z coordinate is always 0, and callers
    /// that need depth move the object afterwards.
    /// </summary>
    static GameObject Make(string name, float x, float y, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Clips hold nothing but a name, which is what the sound and animation components record when
    /// they are played.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static AudioSource Sound(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        return source;
    }

    /// <summary>
    /// Each name becomes an animation state, and the default clip is given the first name so that a
    /// bare Play() starts it. With no names the default stays null and Play() returns false.
    /// </summary>
    static Animation Anim(GameObject go, params string[] clips)
    {
        var anim = go.AddComponent<Animation>();
        foreach (var name in clips) anim.AddClip(new AnimationClip { name = name }, name);
        if (clips.Length > 0) anim.clip = new AnimationClip { name = clips[0] };
        return anim;
    }

    /// <summary>
    /// The box is always 4 units deep along z, whatever its width and height.
    /// </summary>
    static BoxCollider Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 4);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The object is built in the scene and at once taken out of it with its children, so its
    /// scripts never run; it only serves as an original for Instantiate.
    /// </summary>
    static GameObject Prefab(string name) { return Engine.Prefab(new GameObject(name)); }

    /// <summary>
    /// Every level builds its own fade object, and its music is started while the level is being
    /// built, before the first frame.
    /// </summary>
    static FadeScript Fade()
    {
        var go = Make("Fade", 0, 0);
        Sound(go, "music").Play();
        var fade = go.AddComponent<FadeScript>();
        fade.fadeOutTexture = new Texture2D { name = "fade" };
        return fade;
    }

    static void Title()
    {
        var fade = Fade();
        var go = Make("Title Screen", 0, 0);
        go.AddComponent<AudioSource>();
        var title = go.AddComponent<TitleScreenScript>();
        title.fade = fade;
        title.startSound = Clip("start");
    }

    static void Credits()
    {
        var fade = Fade();
        Make("Credits", 0, 0).AddComponent<CreditsScript>().fade = fade;
    }

    static GameObject Trigger(string name, float x, float y, float width, float height)
    {
        var go = Make(name, x, y);
        Box(go, width, height, true);
        return go;
    }

    /// <summary>
    /// The body is made a child before Engine.Prefab is called, because Prefab walks the children
    /// the mesh has at that moment; parenting it afterwards would leave the body in the running
    /// scene.
    /// </summary>
    static GameObject PlayerMesh(string name)
    {
        var mesh = new GameObject(name);
        Anim(mesh, "idle", "walk", "run", "brake", "spin", "hurt", "die", "spring", "springSpin", "drop", "balance",
            "balanceBack", "balanceEdge", "push", "lookUp", "lookDown", "squash");
        var body = new GameObject(name + " Body");
        body.AddComponent<Renderer>();
        body.transform.parent = mesh.transform;
        return Engine.Prefab(mesh);
    }

    static void Ring(float x, float y, GameObject sparkle)
    {
        var go = Make("Ring", x, y);
        Sound(go, "ring");
        go.AddComponent<Renderer>();
        go.AddComponent<SphereCollider>().isTrigger = true;
        // The collider is fetched again because the first call's result went only to isTrigger. A
        // radius of 0.25 makes each ring half a unit across.
        go.GetComponent<SphereCollider>().radius = 0.25f;
        go.AddComponent<RingScript>().sparkle = sparkle;
    }

    static void Zone()
    {
        var zone = Make("Zone", 0, 0).AddComponent<InitialiseGame>();
        // Rect takes x, y, width and height, so the zone runs from x -2 to 138 and from y -10 to
        // 40. That holds everything placed below, from the spring at x -0.5 to the end sign at x
        // 125.
        zone.ZoneBoundaries = new Rect(-2, -10, 140, 50);
        Make("Input", 0, 0).AddComponent<CustomInput>();

        var sparkle = Prefab("Sparkle");
        sparkle.AddComponent<ParticleEmitter>();

        // The lost ring matches a scene ring plus LostRingScript but stays out of the scene; the
        // player is given its transform to copy from.
        var lostRing = Prefab("Lost Ring");
        lostRing.AddComponent<Renderer>();
        Sound(lostRing, "ring");
        lostRing.AddComponent<SphereCollider>().isTrigger = true;
        lostRing.GetComponent<SphereCollider>().radius = 0.25f;
        lostRing.AddComponent<RingScript>().sparkle = sparkle;
        lostRing.AddComponent<LostRingScript>();

        var fade = Fade();

        // The player's box is 1.25 high and centred on y 0.625, so its bottom sits at y 0. The
        // camera and the spawn point start at this same spot.
        var playerObject = Make("Player", 2, 0.625f);
        Sound(playerObject, "");
        Box(playerObject, 0.625f, 1.25f, false);
        var sounds = playerObject.AddComponent<PlayerAudioScript>();
        sounds.spinDashRelease = Clip("spinDashRelease");
        sounds.spinDashRev = Clip("spinDashRev");
        sounds.jump = Clip("jump");
        sounds.roll = Clip("roll");
        sounds.brake = Clip("brake");
        sounds.hurt = Clip("hurt");
        sounds.springBoard = Clip("springBoard");
        sounds.ringLoss = Clip("ringLoss");
        // PlayerScript is added after PlayerAudioScript, and the engine sends messages in
        // component order, so on this object the audio script's Awake and Start run first.
        var player = playerObject.AddComponent<PlayerScript>();
        player.debugModeOn = debug;
        player.playerStartDelayInSeconds = 1;
        player.zoneObject = zone;
        player.lostRingObject = lostRing.transform;
        player.playerMeshNormal = PlayerMesh("Player Mesh");
        player.playerMeshSpindash = PlayerMesh("Player Spindash Mesh");
        player.fade = fade;
        player.terrainLayer = 1 << TerrainLayer;
        player.springLayer = 1 << SpringLayer;
        player.zFollowLayer = 1 << ZFollowLayer;
        player.hudGUIStyleYellow = new GUIStyle();
        player.hudGUIStyleWhite = new GUIStyle();
        player.hudTimeLabelRect = new Rect(10, 10, 60, 20);
        player.hudTimeRect = new Rect(70, 10, 100, 20);
        player.hudRingsLabelRect = new Rect(10, 30, 60, 20);
        player.hudRingsRect = new Rect(70, 30, 100, 20);
        // On the first pass particles1 is still null and takes the left emitter; on the second
        // pass it is already set, so the right emitter goes to particles2.
        foreach (var side in new[] { "Dust Left", "Dust Right" })
        {
            var dust = new GameObject(side);
            dust.transform.parent = playerObject.transform;
            dust.transform.localPosition = Vector3.zero;
            var emitter = dust.AddComponent<ParticleEmitter>();
            if (player.particles1 == null) player.particles1 = emitter;
            else player.particles2 = emitter;
        }
        var trail = new GameObject("Trail");
        trail.transform.parent = playerObject.transform;
        player.trail = trail.AddComponent<TrailRenderer>();

        var cameraObject = Make("Main Camera", 2, 0.625f);
        var camera = cameraObject.AddComponent<Camera>();
        var follow = cameraObject.AddComponent<CameraFollow>();
        follow.cameraTarget = playerObject.transform;
        follow.cameraDistance = 10;
        follow.zoneObject = zone;
        // The player and the camera script each hold a reference to the other.
        player.cameraFollow = follow;

        // The block's layer is the plain number 8, which the 1 << TerrainLayer masks given to the
        // editor and the player match.
        var block = Prefab("Block");
        block.layer = TerrainLayer;
        block.AddComponent<BoxCollider>();
        block.AddComponent<TerrainBlockInit>();
        var editor = Make("Level Editor", 0, 0).AddComponent<LevelEditorScript>();
        editor.blockObject = block.transform;
        editor.zoneController = Make("Zone Blocks", 0, 0).transform;
        editor.cameraObject = camera;
        editor.cameraScript = follow;
        editor.playerScript = player;
        editor.minUnitX = 1;
        editor.minUnitY = 1;
        editor.terrainLayer = 1 << TerrainLayer;

        // Three rings at x 4, 5 and 6, all at y 0.75, all sharing the one sparkle prefab.
        for (int i = 0; i < 3; i++) Ring(4 + i, 0.75f, sparkle);

        var checkPoint = Trigger("Check Point", 8, 1, 0.5f, 2);
        Sound(checkPoint, "checkpoint");
        Anim(checkPoint, "checkpointSpin");
        checkPoint.AddComponent<CheckPointScript>().number = 1;

        // Make always sets z to 0, so the position is set again to put this surface at z 2.
        var zFollow = Make("Z Follow Surface", 16, 2, ZFollowLayer);
        zFollow.transform.position = new Vector3(16, 2, 2);
        zFollow.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);

        var action = Make("Event Action", 24, 4);
        Sound(action, "event");
        Anim(action, "eventAnim");
        // The trigger at y 1 and the object it acts on at y 4 are separate objects. The trigger
        // holds the action's script, while the sound and animation sit on the action object.
        Trigger("Event Trigger", 24, 1, 0.5f, 2).AddComponent<LevelEventTriggerScript>().action = action.AddComponent<LevelEventActionScript>();

        var badnik = Make("Badnik", 42, 0.625f);
        Box(badnik, 0.625f, 1.25f, true);
        Sound(badnik, "explode");
        var badnikMesh = new GameObject("Badnik Mesh");
        badnikMesh.transform.parent = badnik.transform;
        badnikMesh.transform.localPosition = Vector3.zero;
        var badnikScript = badnik.AddComponent<BadnikScript>();
        badnikScript.myMesh = badnikMesh.transform;
        // Each of these is a fresh prefab made just for this badnik.
        badnikScript.myExplosion = Prefab("Explosion");
        badnikScript.myAnimal = Prefab("Animal");
        badnikScript.myParticle1 = Prefab("Particle 1");
        badnikScript.myParticle2 = Prefab("Particle 2");
        badnikScript.myExplosionLife = 1;
        badnikScript.myAnimalLife = 2;
        badnikScript.myParticle1Life = 1;
        badnikScript.myParticle2Life = 1;
        badnikScript.trundleSpeed = 0.03f;
        badnikScript.trundleTime = 240;
        badnikScript.turnTime = 36;

        // The first switch, at x 56, is 8 high and centred on y 4; the second, at x 95.5, is 1
        // high and centred on y 3.25. Both give layer 1 on the left and layer 2 on the right.
        foreach (var x in new[] { 56f, 95.5f })
        {
            var layerSwitch = Trigger("Layer Switch", x, x < 90 ? 4 : 3.25f, 0.25f, x < 90 ? 8 : 1);
            layerSwitch.tag = "Layer Switch";
            var switchScript = layerSwitch.AddComponent<LayerSwitchScript>();
            switchScript.LayerOnLeft = 1;
            switchScript.LayerOnRight = 2;
        }

        // Being 10 wide and centred on x 75, the corkscrew trigger covers x 70 to 80.
        var corkscrew = Trigger("Corkscrew", 75, 2, 10, 4);
        corkscrew.tag = "Corkscrew";
        corkscrew.AddComponent<CorkscrewScript>().twists = 360;

        // The spring at x -0.5 is 0.5 wide and 2 high, centred on y 1; the one at x 107.5 is 1
        // wide and 0.5 high, centred on y 0.25. Neither box is a trigger.
        foreach (var x in new[] { -0.5f, 107.5f })
        {
            var spring = Make("Spring", x, x < 0 ? 1 : 0.25f, SpringLayer);
            Box(spring, x < 0 ? 0.5f : 1, x < 0 ? 2 : 0.5f, false);
            Anim(spring, "SpringHit");
        }

        Make("Spawn Point", 2, 0.625f).AddComponent<SpawnPointScript>();
        Make("Zone Start Animation", 2, 4).AddComponent<ZoneStartAnimScript>();
        var water = Make("Waterfall", 30, 6);
        water.AddComponent<Renderer>();
        water.AddComponent<TextureAnimScript>();
        var particles = Make("Particles", 30, 8);
        var toggle = particles.AddComponent<SortParticlesToggle>();
        toggle.particles = particles.AddComponent<ParticleRenderer>();
        // Shader.Find keeps one shader per name, so any later find of this name gives this same
        // object.
        toggle.shader1 = Shader.Find("Particles/Additive");

        var sign = Make("End Sign", 125, 1);
        Box(sign, 1, 2, true);
        Sound(sign, "signSpin");
        var endSign = sign.AddComponent<EndSignScript>();
        endSign.signAnim = Anim(sign, "signSpin");
        endSign.fade = fade;
        // Level 2 is the credits builder registered above.
        endSign.levelNext = 2;
    }
}
