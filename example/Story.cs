// The story scenes, built by the example host: the intro cinematic, the credits and the two outros.
using UnityEngine;

/// <summary>
/// Builds the story scenes in code, creating the objects, placeholder art and components each
/// scene's scripts use and handing them to the controlling script's fields. The intro and both
/// outros lay the ground and add a camera tagged MainCamera that carries named animation clips,
/// plus captions and the skip button. The credits hang their texts on one anchor object. Objects
/// that appear later are made inactive or given disabled renderers. Every scene ends by adding the
/// loading object for the next scene change.
/// </summary>
public static class Story
{
    /// <summary>The intro: captions over the camera's flights, the build scene, the enemies' landing and the weapon put together.</summary>
    public static void Intro()
    {
        Ground();
        var camera = Parts.Obj("cinematicCamera", null, new Vector3(0, 10, -30), "MainCamera");
        camera.AddComponent<Camera>();
        // Each pair is a clip name and its length in seconds; Anim adds every clip under its own
        // name.
        Parts.Anim(camera, ("cinematicCameraAnimation1", 10), ("cinematicCameraAnimation2", 5));
        var script = Parts.Add<cinematicCameraScript>(camera);

        // The inset of -400, -300, 800, 600 centres an 800 by 600 overlay on the screen's middle.
        script.opacity = Parts.Gui("opacity", null, 0.5f, 0.5f, new Rect(-400, -300, 800, 600)).gameObject;
        Parts.Anim(script.opacity, ("cinematicOpacity", 2)).playAutomatically = true;
        script.text = Caption("text", 0.5f, 0.2f);
        script.header = Caption("headerCenter", 0.5f, 0.5f);
        // Only the lower caption starts enabled; the centred header waits until enabled.
        script.header.enabled = false;
        Skip();

        var build = Parts.Obj("buildSceneCamera");
        script.buildSceneCamera = build.AddComponent<Camera>();
        // A camera with depth -1 renders before the cinematic camera, which keeps the default
        // depth of 0, so the cinematic camera draws over it.
        script.buildSceneCamera.depth = -1;
        Parts.Anim(build, ("buildSceneCameraAnimation", 6));
        script.buildSceneCameraPosition1 = Parts.Obj("buildSceneCameraPosition1", null, new Vector3(-5, 3, -8)).transform;
        script.buildSceneCameraPosition2 = Parts.Obj("buildSceneCameraPosition2", null, new Vector3(0, 4, 2)).transform;
        script.buildSceneCameraPosition3 = Parts.Obj("buildSceneCameraPosition3", null, new Vector3(8, 3, -6)).transform;
        // The block has a Rigidbody but starts inactive, so it only falls once activated.
        script.fallingBlock = Parts.Block("fallingBlock", null, new Vector3(0, 12, 8), Vector3.one);
        script.fallingBlock.AddComponent<Rigidbody>();
        script.fallingBlock.SetActive(false);

        // The weapon's parts show one by one, each with its twin on the catapult standing beside it.
        script.onager = Parts.Obj("onager", null, new Vector3(8, 0, 0));
        Parts.Add<cinematicOnagerScript>(script.onager);
        // This is the name Instantiate gives a copy of a prefab called catapult.
        var catapult = Parts.Obj("catapult(Clone)", null, new Vector3(12, 0, 0));
        foreach (var name in new[] { "base", "wheels", "arm", "bucket" })
        {
            // Each onager part also gets a particle system; its twin on the catapult gets none.
            Parts.Particles(Parts.Show(Parts.Obj(name, script.onager), Parts.Mat(name), false).gameObject);
            Parts.Show(Parts.Obj(name, catapult), Parts.Mat(name), false);
        }
        for (int i = 0; i < 3; i++)
        {
            // The x positions are -3, 0 and 3; a unit cube at y 0.5 rests on the ground's top face
            // at y 0.
            var enemy = Parts.Block("enemy" + i, null, new Vector3(i * 3 - 3, 0.5f, 8), Vector3.one, "enemy");
            enemy.renderer.enabled = false;
            Parts.Anim(enemy, ("enemyLanding", 1));
        }
        script.cinematicMusicPlayer = Parts.Obj("cinematicMusicPlayer");
        Parts.Audio(script.cinematicMusicPlayer, Parts.Sound("cinematicMusic", 90)).playOnAwake = true;
        Parts.Loading();
    }

    /// <summary>The credits: the texts rise on their anchor, then the main menu loads.</summary>
    public static void Credits()
    {
        var anchor = Parts.Obj("creditsAnchor");
        Parts.Add<creditsTextAnchorScript>(anchor);
        float y = 0.9f;
        // Each y is lowered before use, giving 0.3, -0.3, -0.9, -1.5 and -2.1, so all but the
        // first text start below the screen.
        foreach (var (name, text) in new[] { ("header", "Credits"), ("subHeader", "Made by"), ("name", "The team"), ("back", "Back to the menu"), ("thankYou", "Thank you for playing!") })
            Parts.Add<creditTextScript>(Parts.GuiText(name, anchor, 0.5f, y -= 0.6f, text).gameObject);
        Skip();
        Parts.Loading();
    }

    public static void FreeOutro() => Outro(false);
    public static void PremiumOutro() => Outro(true);

    /// <summary>
    /// An outro: the iron ball falls on the last enemy, captions follow the camera's moves, then the
    /// next chapter loads. The outro credits roll in the premium outro, where they end the game.
    /// </summary>
    static void Outro(bool premium)
    {
        Ground();
        var camera = Parts.Obj("outroCamera", null, new Vector3(0, 5, -15), "MainCamera");
        camera.AddComponent<Camera>();
        Parts.Anim(camera, ("cameraIntro", 4), ("cameraRotate1", 9)).playAutomatically = true;
        // The third clip's event sends hideWall to the camera object 6 seconds into its 12.
        Parts.Anim(camera, "cameraMoveUnderground", 12, "hideWall", 6);
        var script = Parts.Add<outroCamera>(camera);
        script.ironBall = Parts.Block("ironBall", null, new Vector3(0, 20, 0), Vector3.one);
        // A mass of 10 against the enemy's default Rigidbody mass of 1.
        script.ironBall.AddComponent<Rigidbody>().mass = 10;
        script.ironBall.SetActive(false);
        script.cylinder = Parts.Block("cylinder", null, new Vector3(0, 1, 10), new Vector3(2, 2, 2));
        script.cylinder.SetActive(false);
        script.wall = Parts.Block("wall", null, new Vector3(0, 2, 20), new Vector3(20, 4, 1));
        script.text = Caption("text", 0.5f, 0.2f);
        script.creditsAnchor = Parts.Obj("creditsAnchor");
        Parts.Add<outroCredits>(script.creditsAnchor);
        Parts.Add<creditTextScript>(Parts.GuiText("header", script.creditsAnchor, 0.5f, -0.1f, "Credits").gameObject);
        Parts.Add<creditTextScript>(Parts.GuiText("thankYou", script.creditsAnchor, 0.5f, -0.7f, "Thank you for playing!").gameObject);
        // The credits anchor stays inactive in the free outro.
        script.creditsAnchor.SetActive(premium);

        var enemy = Parts.Block("outroEnemy", null, new Vector3(0, 1, 0), new Vector3(2, 2, 2));
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<ParticleEmitter>();
        Parts.Audio(enemy);
        Parts.Add<outroEnemy>(enemy).destroySound = Parts.Sounds("enemyDestroy");
        Parts.Add<mirrorOutroScript>(enemy);
        // One damage-text prefab is shared by both explosive blocks.
        var damageText = Parts.DamageText();
        foreach (float x in new[] { -6f, 6f })
        {
            // Blocks at x -6 and 6, on layer 10, resting on the ground as their height of 2 is
            // centred at y 1.
            var block = Parts.Block("explosiveBlock", null, new Vector3(x, 1, 0), new Vector3(2, 2, 2), layer: 10);
            block.AddComponent<Rigidbody>();
            Parts.Audio(block);
            var e = Parts.Add<explosiveBlockScript>(block);
            e.damageText = damageText;
            e.destroyable = true;
            e.fullHealth = 1000;
            e.scoreMultiplyer = 1;
            e.defaultMaterial = block.renderer.material;
            e.explosion = Engine.Prefab("explosion");
            e.impactSounds = Parts.Sounds("impact");
            e.destroySound = Parts.Sounds("explosion");
        }
        Skip();
        Parts.Loading();
    }

    /// <summary>
    /// A 100 by 1 by 100 slab centred at y -0.5, so its top face is at y 0.
    /// </summary>
    static void Ground() => Parts.Block("ground", null, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));

    static GUIText Caption(string name, float x, float y, string text = "")
    {
        var caption = Parts.GuiText(name, null, x, y, text);
        Parts.Add<cinematicTextscript>(caption.gameObject);
        return caption;
    }

    /// <summary>The skip button: it goes where the scene sends it.</summary>
    static void Skip() => Parts.Add<cinematicSkipScript>(Caption("skip", 0.9f, 0.05f, "Skip").gameObject);
}
