// The level scenes, built by the example host: one builder for them all. The catapult stands at
// the origin and shoots along +z; a shot straight ahead at 7% power (3500, a stone of mass 5:
// 14 units/s at 45 degrees) lands on the enemy, about 20 units out. Blocks stand beside it on the
// ground, never stacked. The end-level anchor, its end menu, the in-level menu, the shot icons and
// the bonus shots sit before the GUI 3D camera, up and away from the field.
using UnityEngine;

public class Level
{
    public GameObject podstava, catapult, motor, lever, trailForecast, impactIcon, poofPosition, powerText, opacity, menuOpacity;
    public GameObject mainCamera, defaultPositionAnchor, observingCamera, gui2DCamera, gui3DCamera;
    public GameObject fireIcon, fingerPrint, eyeButton, magicButton, reloadButton, menuButton;
    public GameObject projectileSpawn, iconCursor, nextShotAnchor, stone, chain, burst, bomb, gravityShot, rainbowShot;
    public GameObject ground, blocksAnchor, block, nearBlock, explosiveBlock, metalBlock, enemy, toughEnemy;
    public GameObject endLevelAnchor, endGameMenuBackground, scoreValue, endGameCoin, progressBar, star, headerFailed, headerComplete;
    public GameObject nextLevel, restart, exit, congrats, playerLevel, disableClicks;
    public GameObject menuBackground, menuItems, helpTab, optionsTab, shopTab, shopButton, restartNeeded, coinIndicator;
    public GameObject bonusShotAnchor, coin, lastAnimation, loading, genericSoundPlayer, menuSoundPlayer;

    /// <summary>
    /// Build creates a fresh Level, then creates every object, wires the scripts' fields to one
    /// another and returns the Level. sceneName is read in only two places: to choose the shot
    /// queue and to decide whether the tough enemy and the closing animation exist. Many objects
    /// are built active and switched off only once their scripts are wired.
    /// </summary>
    public static Level Build(string sceneName)
    {
        var l = new Level();
        // One damage-text object is created here and shared by every ordinary block, the explosive
        // block and both enemies.
        var damageText = Parts.DamageText();
        // poof and explosion are each built once. poof goes to the catapult. explosion goes to
        // both the bomb and the explosive block.
        var poof = Engine.Prefab("poof");
        Parts.Particles(poof);
        var explosion = Engine.Prefab("explosion");
        Parts.Particles(explosion);
        Parts.Add<destroyPoofScript>(explosion);

        // Cameras and the GUI: overlays first, so that they take a press before the buttons under them.
        l.mainCamera = Parts.Obj("mainCamera", null, new Vector3(0, 6, -12), "MainCamera");
        // The look direction (0, -5, 32) added to the camera's (0, 6, -12) reaches (0, 1, 20). The
        // view therefore centres on the ground beside the enemy placed at (0, 1, 20.5).
        l.mainCamera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -5, 32));
        // The anchor copies the camera's starting position before any script moves it.
        // mainCameraScript later receives it as the place to return to.
        l.defaultPositionAnchor = Parts.Obj("defaultPositionAnchor", null, l.mainCamera.transform.position);
        // Likewise (20, 15, 0) plus the look direction (-20, -15, 20) reaches (0, 0, 20), giving a
        // side view of the same spot. It starts inactive, and its Camera is handed to
        // mainCameraScript.
        l.observingCamera = Parts.Obj("observingCamera", null, new Vector3(20, 15, 0));
        l.observingCamera.transform.rotation = Quaternion.LookRotation(new Vector3(-20, -15, 20));
        l.observingCamera.AddComponent<Camera>();
        l.observingCamera.SetActive(false);
        l.gui2DCamera = Parts.Obj("GUI2Dcamera");
        var gui2D = l.gui2DCamera.AddComponent<Camera>();
        // The depths are main 1, GUI 2D 2 and GUI 3D 3. Unity draws a higher depth later, so the
        // 3D menus draw over the 2D buttons, which draw over the field.
        gui2D.depth = 2;
        l.gui3DCamera = Parts.Obj("GUI3Dcamera", null, new Vector3(0, 50, -100));
        var gui3D = l.gui3DCamera.AddComponent<Camera>();
        gui3D.depth = 3;
        // Both full-screen overlays start inactive. Their guiTexture components are handed to the
        // catapult, resume, menu, bonus and end-level scripts.
        var fullScreen = new Rect(0, 0, 800, 600);
        l.opacity = Parts.Gui("opacity", null, 0, 0, fullScreen).gameObject;
        l.opacity.SetActive(false);
        l.menuOpacity = Parts.Gui("menuOpacity", null, 0, 0, fullScreen).gameObject;
        l.menuOpacity.SetActive(false);
        // One rect serves every button made here. Its -40 offsets are half its 80 size.
        var button = new Rect(-40, -40, 80, 80);
        l.fireIcon = Parts.Gui("fireIcon", null, 0.995f, 0.995f, button).gameObject;
        // fireScript and fingerPrintScript receive the GUI 2D camera, the one whose depth of 2
        // draws these textures.
        Parts.Add<fireScript>(l.fireIcon).GUI2Dcamera = gui2D;
        var fingerPrint = Parts.Gui("fingerPrint", null, 0.5f, 0.5f, button, "fingerPrint");
        // Only the fingerprint's texture is disabled, and its object stays active. The reload
        // button below is handled the same way. The overlays instead have their whole objects
        // deactivated.
        fingerPrint.enabled = false;
        l.fingerPrint = fingerPrint.gameObject;
        Parts.Add<fingerPrintScript>(l.fingerPrint).GUI2Dcamera = gui2D;
        l.eyeButton = Parts.Gui("eyeButton", null, 0.9f, 0.1f, button).gameObject;
        l.magicButton = Parts.Gui("magicButton", null, 0.1f, 0.1f, button).gameObject;
        var reloadButton = Parts.Gui("reloadButton", null, 0.9f, 0.5f, button);
        reloadButton.enabled = false;
        l.reloadButton = reloadButton.gameObject;
        Parts.Add<reloadButtonScript>(l.reloadButton);
        l.menuButton = Parts.Gui("menuButton", null, 0.01f, 0.99f, button).gameObject;

        // The main camera: it follows a shot and looks at it near its target, then comes back here.
        var camera = l.mainCamera.AddComponent<Camera>();
        camera.depth = 1;
        // childCamera is a child of the main camera, so it moves with it. Its Camera component
        // goes to mainCameraScript at the end of Build.
        var childCamera = Parts.Obj("childCamera", l.mainCamera).AddComponent<Camera>();
        // The follow and look-at scripts are added disabled, so the camera stays at its starting
        // pose until a script enables them.
        Parts.Add<SmoothFollow>(l.mainCamera).enabled = false;
        Parts.Add<SmoothLookAt>(l.mainCamera).enabled = false;
        var cameraScript = Parts.Add<mainCameraScript>(l.mainCamera);
        var eye = Parts.Add<eyeButtonScript>(l.eyeButton);
        eye.mainCamera = camera;
        // The icon array holds two textures: index 0 is the eye texture and index 1 the catapult
        // texture.
        eye.icon = new[] { Parts.Tex("eyeIcon"), Parts.Tex("catapultIcon") };

        // The catapult: the base turns to aim, the motor's hinge swings the arm up to the spring's
        // target, and the shot leaves at the base's pitch + the motor's 270 + the target 45, i.e. 45 up.
        l.podstava = Parts.Obj("podstava");
        Parts.Show(l.podstava, Parts.Mat("podstava"));
        l.catapult = Parts.Obj("catapult", l.podstava, default, "catapult");
        Parts.Audio(l.catapult);
        l.motor = Parts.Obj("motor", l.catapult, new Vector3(0, 1, 0));
        l.motor.transform.localEulerAngles = new Vector3(270, 0, 0);
        Parts.Show(l.motor, Parts.Mat("arm"));
        l.motor.AddComponent<Rigidbody>().isKinematic = true;
        var hinge = l.motor.AddComponent<HingeJoint>();
        // Only the spring's strength and its 45 target are set here. The other JointSpring fields
        // keep their zero defaults.
        hinge.spring = new JointSpring { spring = 1000, targetPosition = 45 };
        l.lever = Parts.Obj("lever", l.catapult, new Vector3(0.8f, 0.5f, -0.5f));
        Parts.Show(l.lever, Parts.Mat("lever"));
        Parts.Anim(l.lever, ("leverAnimation", 1));
        // poofPosition and trailForecast share the local point (0, 2, 0.5) on the catapult, so the
        // forecast line and the launch poof start at one place.
        l.poofPosition = Parts.Obj("poofPosition", l.catapult, new Vector3(0, 2, 0.5f));
        l.trailForecast = Parts.Obj("trailForecast", l.catapult, new Vector3(0, 2, 0.5f));
        var playerFire = Parts.Obj("playerFire", l.trailForecast);
        // playerFire is a child of trailForecast tilted -20 degrees about x. The trajectory script
        // receives it as its fire point.
        playerFire.transform.localEulerAngles = new Vector3(-20, 0, 0);
        l.impactIcon = Parts.Obj("impactIcon");
        Parts.Show(l.impactIcon, Parts.Mat("impactIcon"));
        Parts.Add<impactIconScript>(l.impactIcon);
        var trajectory = Parts.Add<BasicTrajectorySimulation>(l.trailForecast);
        trajectory.sightLine = l.trailForecast.AddComponent<LineRenderer>();
        trajectory.playerFire = playerFire;
        trajectory.impactIcon = l.impactIcon;
        trajectory.numVertices = 40; // a path long enough to reach the far side of the field
        // The forecast and its impact icon are deactivated only after the trajectory script holds
        // its line renderer, fire point and icon.
        l.trailForecast.SetActive(false);
        l.impactIcon.SetActive(false);
        l.powerText = Parts.Obj("powerText", l.catapult, new Vector3(1, 3, 0));
        var powerIndicator = Parts.Text(l.powerText);
        l.powerText.SetActive(false);
        // catapultScript receives the parts built above. podstava is passed twice, once as the
        // base and once as interactionAnchor. projectileSpawn is filled in later, once it exists.
        var c = Parts.Add<catapultScript>(l.catapult);
        c.motor = l.motor;
        c.podstava = l.podstava;
        c.powerCamera = gui2D;
        c.mainCamera = camera;
        c.interactionAnchor = l.podstava;
        c.fireIcon = l.fireIcon;
        c.lever = l.lever;
        c.trailForecast = l.trailForecast;
        c.impactIcon = l.impactIcon;
        c.poof = poof;
        c.poofPosition = l.poofPosition.transform;
        // The overlays are passed as their guiTexture components, not as GameObjects.
        c.opacity = l.opacity.guiTexture;
        c.menuOpacity = l.menuOpacity.guiTexture;
        c.powerIndicator = powerIndicator;
        c.fireSound = Parts.Sound("fire");
        c.reloadSound = Parts.Sound("reload");

        // The six shots, each a prefab with its body, its dummy on the arm and its icon.
        l.stone = Shot(Engine.Prefab("stone"));
        Parts.Add<stoneScript>(l.stone);
        Parts.Add<mirrorScript>(l.stone);
        var links = Engine.Prefab("chain");
        // The seven links become children of the chain prefab at z = 0.3 i - 1.2, which gives
        // -0.9, -0.6 up to 0.9. Link 4 sits at 0. The 0.3 spacing equals each link's 0.3 size, so
        // neighbouring links touch. Each link has mass 1.
        for (int i = 1; i <= 7; i++) Shot(Parts.Obj("Chain" + i, links, new Vector3(0, 0, 0.3f * i - 1.2f)), 1, 0.3f);
        Parts.Add<chainScript>(links);
        // The pack is built with solid false, so it gets no collider. Its chainPackScript receives
        // the links prefab.
        l.chain = Shot(Engine.Prefab("chainPack"), 5, 0.5f, false);
        Parts.Add<chainPackScript>(l.chain).chain = links;
        // The pellet is solid, with mass 5 and size 0.3. It is never queued itself;
        // burstPackScript receives it as the piece it releases.
        var pellet = Shot(Engine.Prefab("pellet"), 5, 0.3f);
        var pelletScript = Parts.Add<burstPelletScript>(pellet);
        var destroyPoof = Engine.Prefab("destroyPoof");
        pelletScript.destroyPoof = Parts.Particles(destroyPoof);
        Parts.Add<destroyPoofScript>(destroyPoof);
        pelletScript.sounds = Parts.Sounds("pellet");
        Parts.Audio(pellet);
        l.burst = Shot(Engine.Prefab("burstPack"), 5, 0.5f, false);
        var burstPack = Parts.Add<burstPackScript>(l.burst);
        burstPack.pellet = pellet;
        burstPack.centreCursor = Engine.Prefab("centreCursor");
        l.bomb = Engine.Prefab("bomb");
        // The sparks and the particle effect are made children of the bomb before Shot scales it.
        // They therefore inherit its 0.5 scale.
        Parts.Anim(Parts.Obj("sparks", l.bomb), ("sparksMove", 5));
        var bombEffect = Parts.Obj("particleEffect", l.bomb);
        Parts.Particles(bombEffect);
        Shot(l.bomb);
        var bomb = Parts.Add<bombScript>(l.bomb);
        // bombToExplode is a separate prefab with its own fragment material and script. bombScript
        // holds it alongside the explosion, particle effect and sounds.
        bomb.bombToExplode = Engine.Prefab("bombToExplode");
        Parts.Show(bomb.bombToExplode, Parts.Mat("bombFragment"));
        Parts.Add<bombToExplodeScript>(bomb.bombToExplode);
        bomb.explosion = explosion;
        bomb.particleEffect = bombEffect;
        bomb.impactSounds = Parts.Sounds("bombImpact");
        bomb.destroySound = Parts.Sounds("bombExplosion");
        Parts.Audio(l.bomb);
        Parts.Add<mirrorScript>(l.bomb);
        l.gravityShot = Shot(Engine.Prefab("gravityShot"));
        var gravity = Parts.Add<gravityShotScript>(l.gravityShot);
        gravity.gravityParticles = Engine.Prefab("gravityParticles");
        Parts.Particles(gravity.gravityParticles);
        Parts.Audio(l.gravityShot, Parts.Sound("gravity", 4));
        Parts.Add<mirrorScript>(l.gravityShot);
        l.rainbowShot = Shot(Engine.Prefab("rainbowShot"));
        var rainbow = Parts.Add<rainbowShotScript>(l.rainbowShot);
        rainbow.rainbowBlast = Engine.Prefab("rainbowBlast");
        Parts.Particles(rainbow.rainbowBlast);
        Parts.Add<destroyPoofScript>(rainbow.rainbowBlast);
        rainbow.particleMaterial = Parts.Mat("rainbowParticle");
        Parts.Audio(l.rainbowShot, Parts.Sound("rainbow", 4));
        Parts.Add<mirrorScript>(l.rainbowShot);

        // nextShotAnchor sits just ahead of the GUI 3D camera at (0, 50, -100). The icon cursor
        // starts at the same point.
        l.nextShotAnchor = Parts.Obj("nextShotAnchor", null, new Vector3(0.2f, 49.88f, -99.6f));
        l.iconCursor = Parts.Obj("iconCursor", null, l.nextShotAnchor.transform.position, "iconCursor");
        Parts.Show(l.iconCursor, Parts.Mat("iconCursor"), false);
        l.projectileSpawn = Parts.Obj("projectileSpawn", null, default, "projectileSpawn");
        var spawn = Parts.Add<projectileSpawnScript>(l.projectileSpawn);
        // projectileSpawnScript receives both cameras, the magic button, the icon cursor, the
        // catapult and the anchor that the shot icons line up from.
        spawn.mainCamera = camera;
        spawn.GUI3DCamera = gui3D;
        spawn.magicButton = l.magicButton;
        spawn.iconCursor = l.iconCursor;
        spawn.catapult = l.catapult;
        spawn.nextShotAnchor = l.nextShotAnchor;
        (spawn.stone, spawn.stoneDummy, spawn.stoneIcon) = (l.stone, Dummy("stone", l), Icon("stone"));
        (spawn.chain, spawn.chainDummy, spawn.chainIcon) = (l.chain, Dummy("chain", l), Icon("chain"));
        (spawn.burst, spawn.burstDummy, spawn.burstIcon) = (l.burst, Dummy("burst", l), Icon("burst"));
        (spawn.bomb, spawn.bombDummy, spawn.bombIcon) = (l.bomb, Dummy("bomb", l), Icon("bomb"));
        (spawn.gravityShot, spawn.gravityShotDummy, spawn.gravityShotIcon) = (l.gravityShot, Dummy("gravityShot", l), Icon("gravityShot"));
        (spawn.rainbowShot, spawn.rainbowShotDummy, spawn.rainbowShotIcon) = (l.rainbowShot, Dummy("rainbowShot", l), Icon("rainbowShot"));
        // level_1_2 queues chain, burst, gravity and rainbow, which is four shots. level_2_1
        // queues bomb, gravity and rainbow. Any other scene queues three stones, and all three
        // entries point to the same l.stone prefab.
        spawn.projectileArray = sceneName == "level_1_2" ? new[] { l.chain, l.burst, l.gravityShot, l.rainbowShot }
            : sceneName == "level_2_1" ? new[] { l.bomb, l.gravityShot, l.rainbowShot } : new[] { l.stone, l.stone, l.stone };
        // This completes the catapult's wiring. Its script was created before projectileSpawn
        // existed.
        c.projectileSpawn = l.projectileSpawn;

        // The field: the ground, and on it the blocks on layer 10 (metal on 16) and the enemies. A tall
        // post stands to the left, within reach of the slowest shot at the top of a steep arc.
        l.ground = Parts.Block("ground", null, new Vector3(0, -0.5f, 40), new Vector3(200, 1, 200));
        Parts.Add<groundScript>(l.ground);
        l.blocksAnchor = Parts.Obj("blocksAnchor");
        // Edge 2 with its centre at y 1 puts the block's bottom at y 0, on the ground. Every
        // edge-2 block and both enemies use y 1 for this reason.
        l.block = Block("woodBlock", new Vector3(-5.4f, 1, 20), 2, 100, l, damageText);
        Block("woodBlock2", new Vector3(-9, 1, 22), 2, 500, l, damageText);
        // Passing height 7.5 gives a 1 by 7.5 by 1 post. With its centre at y 3.75, the bottom
        // rests at 0 and the top reaches 7.5.
        l.nearBlock = Block("nearBlock", new Vector3(-4.8f, 3.75f, 5.75f), 1, 500, l, damageText, 7.5f);
        l.metalBlock = Block("metalBlock", new Vector3(-3, 1, 28), 2, 1000, l, damageText);
        // The layer is set after Block returns, so it replaces whatever layer Block's call
        // assigned.
        l.metalBlock.layer = 16;
        // This changes the same commonBlockScript that Block attached. Because destroyable is
        // false, the metal block's fullHealth of 1000 is set but never used to break it.
        l.metalBlock.GetComponent<commonBlockScript>().destroyable = false;
        l.metalBlock.GetComponent<commonBlockScript>().density = 3;
        // The explosive block is made with Parts.Block directly rather than Block. It therefore
        // carries explosiveBlockScript instead of commonBlockScript, and Body is added at mass 1
        // afterwards.
        l.explosiveBlock = Parts.Block("explosiveBlock", l.blocksAnchor, new Vector3(11, 1, 18), new Vector3(2, 2, 2), null, 10);
        var explosive = Parts.Add<explosiveBlockScript>(l.explosiveBlock);
        (explosive.damageText, explosive.destroyable, explosive.fullHealth, explosive.scoreMultiplyer) = (damageText, true, 100, 500);
        (explosive.defaultMaterial, explosive.explosion) = (l.explosiveBlock.renderer.material, explosion);
        (explosive.impactSounds, explosive.destroySound) = (Parts.Sounds("impact"), Parts.Sounds("explosion"));
        Body(l.explosiveBlock);
        Block("woodBlock3", new Vector3(13.5f, 1, 18), 2, 500, l, damageText);
        // The standard enemy stands straight ahead with health 10. It is the object the main
        // camera frames.
        l.enemy = Enemy("enemy", new Vector3(0, 1, 20.5f), 10, l, damageText);
        if (sceneName == "level_103_10")
        {
            // The tough enemy has twice the standard enemy's health. Its x of 5.4 mirrors
            // woodBlock at -5.4.
            l.toughEnemy = Enemy("toughEnemy", new Vector3(5.4f, 1, 20), 20, l, damageText);
            l.lastAnimation = Parts.Obj("lastAnimation");
            Parts.Anim(l.lastAnimation, ("level_103_10_2", 3));
            Parts.Add<lastAnimationScript>(l.lastAnimation);
        }

        // The in-level menu: its tabs turn in from the items and back, blocking clicks meanwhile. It
        // plays a short opening clip when shown, so that its items have started before the bonus
        // coin's shop link (which waits for the clip) reaches them. The items stand in a column on
        // the left, each tab's in its own column to the right; the click blocker stands before them.
        l.menuBackground = Parts.Obj("menuBackground", null, new Vector3(0, 50, -99.5f));
        // All three clips go on the menu background. playAutomatically makes the first clip,
        // menuOpen, play when the object is activated.
        Parts.Anim(l.menuBackground, ("menuOpen", 0.5f), ("menuRotate", 1), ("menuRotateBack", 1)).playAutomatically = true;
        Parts.Audio(l.menuBackground);
        // At local z -0.1 the blocker sits 0.1 nearer the GUI 3D camera than the menu items. One
        // blocker is shared by help, options, shop and every back button, and it starts inactive.
        var blocker = Blocker("disableClicksAnchor", l.menuBackground, -0.1f);
        Parts.Add<disableMenuClicksScript>(blocker);
        blocker.SetActive(false);
        // The items sit at x -0.2, and the tabs at 0, 0.12 and 0.24. Each column is therefore 0.12
        // apart, apart from the items.
        l.menuItems = Parts.Obj("menuItems", l.menuBackground, new Vector3(-0.2f, 0, 0));
        // The items run down from y 0.12 to -0.12 in steps of 0.06: resume, exitToMenu, help,
        // options, shop. With colliders 0.03 high, this leaves 0.03 gaps between them.
        var resume = Parts.Add<resumeScript>(Button("resume", l.menuItems, 0, 0.12f));
        (resume.menuBackground, resume.menuOpacityTexture, resume.opacityTexture) = (l.menuBackground, l.menuOpacity.guiTexture, l.opacity.guiTexture);
        Parts.Add<exitToMenuScript>(Button("exitToMenu", l.menuItems, 0, 0.06f));
        l.helpTab = Parts.Obj("helpTab", l.menuBackground);
        l.optionsTab = Parts.Obj("optionsTab", l.menuBackground, new Vector3(0.12f, 0, 0));
        l.shopTab = Parts.Obj("shopTab", l.menuBackground, new Vector3(0.24f, 0, 0));
        var help = Parts.Add<helpScript>(Button("help", l.menuItems, 0, 0));
        (help.menuBackground, help.helpTab, help.disableClicksAnchor) = (l.menuBackground, l.helpTab, blocker);
        var options = Parts.Add<optionsScript>(Button("options", l.menuItems, 0, -0.06f));
        (options.menuBackground, options.optionsTab, options.disableClicksAnchor) = (l.menuBackground, l.optionsTab, blocker);
        l.shopButton = Button("shop", l.menuItems, 0, -0.12f);
        var shop = Parts.Add<shopButtonScript>(l.shopButton);
        (shop.menuBackground, shop.shopTab, shop.disableClicksAnchor) = (l.menuBackground, l.shopTab, blocker);
        foreach (var tab in new[] { l.helpTab, l.optionsTab, l.shopTab })
        {
            // Replacing "Tab" turns the tab names into helpBack, optionsBack and shopBack. Each
            // back button sits at y -0.15 inside its own tab.
            var back = Parts.Add<menuBackScript>(Button(tab.name.Replace("Tab", "Back"), tab, 0, -0.15f));
            (back.menuBackground, back.thisTab, back.disableClicksAnchor, back.menuRotateSound) = (l.menuBackground, tab, blocker, Parts.Sound("menuRotate"));
        }
        var levelHelp = Parts.Obj("levelHelp", l.helpTab);
        Parts.Anim(levelHelp, ("levelHelp", 1));
        var helpItems = Parts.Obj("helpItems", levelHelp);
        var pictureAnchor = Parts.Obj("pictureAnchor", levelHelp);
        var picture = Parts.Obj("picture", pictureAnchor);
        Parts.Show(picture, Parts.Mat("helpPicture"));
        var pictures = Parts.Add<helpPictureAnchorScript>(pictureAnchor);
        (pictures.picture, pictures.pictures) = (picture, new[] { Parts.Tex("helpAim"), Parts.Tex("helpShots") });
        // The loop makes i = -1, 0 and 1, placed at y = 0.1 - 0.05 (i + 1), that is 0.1, 0.05 and
        // 0. i = -1 becomes helpItemBack under the picture anchor. The others become helpItem0 and
        // helpItem1 under helpItems.
        for (int i = -1; i < 2; i++)
        {
            var item = Parts.Add<helpLevelItemScript>(Button(i < 0 ? "helpItemBack" : "helpItem" + i, i < 0 ? pictureAnchor : helpItems, 0, 0.1f - 0.05f * (i + 1)));
            (item.menuAnchor, item.helpAnchor, item.pictureAnchor, item.menuItemsAnchor, item.pictureIndex) = (levelHelp, l.helpTab, pictureAnchor, helpItems, i);
        }
        // The picture anchor is hidden after its items are built, so the help item list shows
        // first.
        pictureAnchor.SetActive(false);
        // The restart-needed window shows over the options' column.
        l.restartNeeded = Blocker("restartNeeded", null, -99.55f, 0.12f, 50, 0.12f);
        Parts.Add<restartNeededScript>(l.restartNeeded);
        l.restartNeeded.SetActive(false);
        float y = 0.2f;
        // y is decremented before each use, so the four options land at 0.15, 0.1, 0.05 and 0.
        foreach (var name in new[] { "reflectionsAnchor", "demageAnchor", "fracturingAnchor", "qualityAnchor" })
        {
            var option = Button(name, l.optionsTab, 0, y -= 0.05f);
            var indicator = Parts.Obj("indicator", option);
            Parts.Show(indicator, Parts.Mat("off"));
            var o = Parts.Add<optionButtonScript>(option);
            (o.indicator, o.indicatorMaterial, o.restartNeededWindow) = (indicator, new[] { Parts.Mat("off"), Parts.Mat("on") }, l.restartNeeded);
        }
        // Music at -0.05 and sound at -0.1 continue the column directly below qualityAnchor at 0.
        var music = Parts.Add<musicScript>(Button("music", l.optionsTab, 0, -0.05f));
        (music.musicOn, music.musicOff) = (Parts.Obj("musicOn", music.gameObject), Parts.Obj("musicOff", music.gameObject));
        var sound = Parts.Add<soundScript>(Button("sound", l.optionsTab, 0, -0.1f));
        (sound.soundOn, sound.soundOff) = (Parts.Obj("soundOn", sound.gameObject), Parts.Obj("soundOff", sound.gameObject));
        // The tabs and the menu are deactivated only after everything under them is built and
        // wired.
        foreach (var tab in new[] { l.helpTab, l.optionsTab, l.shopTab }) tab.SetActive(false);
        l.menuBackground.SetActive(false);
        var menu = Parts.Add<menuButtonScript>(l.menuButton);
        (menu.menuBackground, menu.opacityTexture) = (l.menuBackground, l.menuOpacity.guiTexture);
        l.coinIndicator = Parts.Obj("coinIndicator", null, new Vector3(0.25f, 50.2f, -99.6f), "coinIndicator");
        Parts.Audio(l.coinIndicator, Parts.Sound("buy"));
        var indicatorScript = Parts.Add<coinIndicatorScript>(l.coinIndicator);
        indicatorScript.coin = Parts.Obj("indicatorCoin", l.coinIndicator);
        Parts.Show(indicatorScript.coin, Parts.Mat("coin"));
        Parts.Add<coinIndicatorRotateScript>(indicatorScript.coin);
        indicatorScript.texts = Parts.Obj("texts", l.coinIndicator);
        // Each text object is stored in the indicator script and then given its text in the same
        // statement.
        Parts.Text(indicatorScript.text1 = Parts.Obj("creditsText1", indicatorScript.texts));
        Parts.Text(indicatorScript.text2 = Parts.Obj("creditsText2", indicatorScript.texts));
        indicatorScript.buyEffect = Parts.Particles(l.coinIndicator);

        // The bonus shots: three buttons round the screen's centre and the coin that shows the credits.
        l.bonusShotAnchor = Parts.Obj("bonusShotAnchor", null, default, "bonusShotAnchor");
        // The anchor's BoxCollider is added disabled.
        Parts.Show(l.bonusShotAnchor, Parts.Mat("bonusShotAnchor"), false);
        l.bonusShotAnchor.AddComponent<BoxCollider>().enabled = false;
        var bonus = Parts.Add<bonusShotAnchorScript>(l.bonusShotAnchor);
        bonus.GUI3DCamera = gui3D;
        // Each bonus button's bonusShotScript points at a shot prefab built above: the bomb, the
        // gravity shot or the rainbow shot.
        bonus.bombButton = BonusButton("bombButton", l.bomb);
        bonus.gravityShotButton = BonusButton("gravityShotButton", l.gravityShot);
        bonus.rainbowShotButton = BonusButton("rainbowShotButton", l.rainbowShot);
        (bonus.opacityTexture, bonus.menuOpacityTexture, bonus.catapult, bonus.shopButton, bonus.menuBackground) =
            (l.opacity.guiTexture, l.menuOpacity.guiTexture, l.catapult, l.shopButton, l.menuBackground);
        l.coin = Parts.Obj("coin", null, default, "coin");
        Parts.Show(l.coin, Parts.Mat("coin"));
        l.coin.AddComponent<BoxCollider>();
        var coin = Parts.Add<coinScript>(l.coin);
        (coin.GUI3DCamera, coin.iconAnchor, coin.bonusShotAnchor) = (gui3D, Parts.Obj("coinAnchor", null, new Vector3(0.25f, 50.18f, -99.6f)), l.bonusShotAnchor);
        coin.text1 = Parts.Text(Parts.Obj("coinText1", l.coin));
        coin.text2 = Parts.Text(Parts.Obj("coinText2", l.coin));
        // The coin starts inactive and is handed to the bonus anchor's script.
        l.coin.SetActive(false);
        bonus.coin = l.coin;
        Parts.Add<magicButtonScript>(l.magicButton).bonusShotAnchor = l.bonusShotAnchor;
        (cameraScript.GUILeftAnchor, cameraScript.childCamera, cameraScript.defaultPositionAnchor, cameraScript.catapult) = (l.menuButton, childCamera, l.defaultPositionAnchor, l.catapult);
        (cameraScript.fireIcon, cameraScript.observingCamera, cameraScript.bonusShotAnchor, cameraScript.reloadButton) = (l.fireIcon, l.observingCamera.camera, l.bonusShotAnchor, l.reloadButton);
        (cameraScript.eyeButton, cameraScript.magicButton) = (l.eyeButton.guiTexture, l.magicButton.guiTexture);

        // The end of the level: the menu that opens won or lost, with the score counting up.
        l.endLevelAnchor = Parts.Obj("endLevelAnchor", null, new Vector3(0, 50, -99.5f), "endLevelAnchor");
        Parts.Audio(l.endLevelAnchor);
        l.endGameMenuBackground = Parts.Obj("endGameMenuBackground", l.endLevelAnchor);
        // Only this audio source's playOnAwake is set. It therefore plays whenever the end menu
        // background becomes active.
        Parts.Audio(l.endGameMenuBackground).playOnAwake = true;
        Parts.Add<endLevelMenuScript>(l.endGameMenuBackground).menuOpacity = l.menuOpacity.guiTexture;
        var end = Parts.Add<endLevelScript>(l.endLevelAnchor);
        l.scoreValue = Parts.Obj("scoreValue", l.endGameMenuBackground, new Vector3(0, 0.1f, 0), "scoreValue");
        // The score text starts at "0".
        end.scoreValue = Parts.Text(l.scoreValue, "0");
        l.endGameCoin = Parts.Obj("endGameCoin", l.endGameMenuBackground, new Vector3(0.2f, 0.1f, 0));
        Parts.Show(l.endGameCoin, Parts.Mat("coin"));
        Parts.Audio(l.endGameCoin);
        var endCoin = Parts.Add<endGameCoinScript>(l.endGameCoin);
        endCoin.text1 = Parts.Text(Parts.Obj("coinText1", l.endGameCoin));
        endCoin.text2 = Parts.Text(Parts.Obj("coinText2", l.endGameCoin));
        (endCoin.particleEffect, endCoin.coinAdd) = (Parts.Particles(l.endGameCoin), Parts.Sound("coinAdd"));
        l.progressBar = Parts.Obj("progressBar", l.endGameMenuBackground, new Vector3(-0.44f, -0.1f, 0));
        // The bar starts with zero width on x, at x -0.44 in the menu.
        l.progressBar.transform.localScale = new Vector3(0, 0.05f, 0.01f);
        Parts.Show(l.progressBar, Parts.Mat("progressBar"));
        Parts.Audio(l.progressBar, Parts.Sound("progress", 0.5f));
        Parts.Add<progressBarScript>(l.progressBar);
        l.star = Parts.Obj("star", l.endGameMenuBackground);
        Parts.Show(l.star, Parts.Mat("star"));
        l.headerFailed = Parts.Obj("headerFailed", l.endGameMenuBackground);
        l.headerComplete = Parts.Obj("headerComplete", l.endGameMenuBackground);
        // next and congrats share the point (0, -0.15). restart sits at x -0.15 and exit at 0.15
        // on the same row. restart is built as a plain object without a button collider.
        l.nextLevel = Button("next", l.endGameMenuBackground, 0, -0.15f);
        l.restart = Parts.Obj("restart", l.endGameMenuBackground, new Vector3(-0.15f, -0.15f, 0));
        l.exit = Button("exit", l.endGameMenuBackground, 0.15f, -0.15f);
        Parts.Add<exitToMenuScript>(l.exit);
        l.congrats = Button("congrats", l.endGameMenuBackground, 0, -0.15f);
        Parts.Add<congratsScript>(l.congrats).congratsText = Parts.Text(Parts.Obj("congratsText", l.congrats));
        var next = Parts.Add<nextLevelScript>(l.nextLevel);
        (next.restartAnchor, next.exitAnchor, next.congratsAnchor) = (l.restart, l.exit, l.congrats);
        l.playerLevel = Parts.Obj("playerLevel", l.endGameMenuBackground);
        Parts.Text(l.playerLevel);
        Parts.Add<playerLevelScript>(l.playerLevel);
        // The click blocker stands before the menu's buttons, behind the rating panel of level_1_2.
        l.disableClicks = Blocker("disableClicks", l.endGameMenuBackground, -0.02f);
        Parts.Add<disableMenuClicksScript>(l.disableClicks);
        (end.endGameMenuBackground, end.menuBackground, end.bonusShotAnchor, end.disableClicks, end.coin, end.progressBar, end.star) =
            (l.endGameMenuBackground, l.menuBackground, l.bonusShotAnchor, l.disableClicks, l.endGameCoin, l.progressBar, l.star);
        (end.projectileSpawn, end.fireButton, end.menuButton, end.magicButton, end.reloadButton, end.blocksAnchor) =
            (l.projectileSpawn, l.fireIcon, l.menuButton, l.magicButton, l.reloadButton, l.blocksAnchor);
        (end.headerFailed, end.headerComplete, end.nextLevel, end.playerLevel) = (Parts.Text(l.headerFailed, "Level failed"), Parts.Text(l.headerComplete, "Level complete"), l.nextLevel, l.playerLevel);
        (end.particleEffect, end.failSound, end.winSound) = (Parts.Particles(Parts.Obj("particleEffect", l.endGameMenuBackground)), Parts.Sound("fail", 2), Parts.Sound("win", 2));
        // The end-level anchor itself stays active. Only the pieces that depend on a win or a
        // loss, and the whole menu background, start hidden.
        foreach (var go in new[] { l.star, l.headerFailed, l.headerComplete, l.nextLevel, l.congrats, l.endGameMenuBackground }) go.SetActive(false);

        l.loading = Parts.Loading();
        l.genericSoundPlayer = Parts.GenericSoundPlayer().gameObject;
        l.menuSoundPlayer = Parts.MenuSoundPlayer().gameObject;
        // Another music player is created only when none tagged musicPlayer already exists.
        if (!GameObject.FindGameObjectWithTag("musicPlayer")) Parts.MusicPlayer();
        return l;
    }

    /// <summary>A shot's body: a small box with a rigidbody of the mass and, unless it is a pack that only carries its parts, a collider.</summary>
    static GameObject Shot(GameObject go, float mass = 5, float size = 0.5f, bool solid = true)
    {
        // The size scales all three axes equally, so 0.5 gives a half-unit cube.
        go.transform.localScale = Vector3.one * size;
        Parts.Show(go, Parts.Mat(go.name));
        // Packs built with solid false get a rigidbody but no collider.
        if (solid) go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>().mass = mass;
        return go;
    }

    /// <summary>A button of the menus before the GUI 3D camera: an object with a small box collider.</summary>
    static GameObject Button(string name, GameObject parent, float x, float y)
    {
        var go = Parts.Obj(name, parent, new Vector3(x, y, 0));
        // The collider is 0.08 wide and 0.03 high. With rows spaced 0.06 or more apart,
        // neighbouring buttons' colliders do not overlap.
        go.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.03f, 0.01f);
        return go;
    }

    /// <summary>A thin box before the buttons, at that depth, that takes the clicks on them while it shows.</summary>
    static GameObject Blocker(string name, GameObject parent, float z, float x = 0, float y = 0, float width = 1)
    {
        var go = Parts.Obj(name, parent, new Vector3(x, y, z));
        // The box is always 0.6 high and 0.005 deep. Only its width and position vary between
        // blockers.
        go.AddComponent<BoxCollider>().size = new Vector3(width, 0.6f, 0.005f);
        return go;
    }

    /// <summary>The shot's look-alike on the arm, shown while it is loaded.</summary>
    static GameObject Dummy(string shot, Level l)
    {
        // Each dummy is a child of the motor at local z 1, so it swings with the arm. It starts
        // inactive.
        var go = Parts.Obj(shot + "Dummy", l.motor, new Vector3(0, 0, 1));
        Parts.Show(go, Parts.Mat(shot));
        go.SetActive(false);
        return go;
    }

    /// <summary>The shot's icon in the queue; the burst's carries its burst.</summary>
    static GameObject Icon(string shot)
    {
        var go = Engine.Prefab(shot + "Icon");
        go.tag = "shotIcon";
        // Only the burst icon gets a child named burst. The other icons pass null to iconScript.
        var burst = shot == "burst" ? Parts.Obj("burst", go) : null;
        Parts.Show(go, Parts.Mat(shot + "Icon"));
        Parts.Add<iconScript>(go).burst = burst;
        return go;
    }

    /// <summary>
    /// This builds a bonus-shot button from its named prefab. It is tagged bonusShotButton, scaled
    /// to 0.3, given a collider, and its bonusShotScript points at the shot prefab passed in.
    /// </summary>
    static GameObject BonusButton(string name, GameObject shot)
    {
        var go = Engine.Prefab(name);
        go.tag = "bonusShotButton";
        go.transform.localScale = Vector3.one * 0.3f;
        Parts.Show(go, Parts.Mat(name));
        go.AddComponent<BoxCollider>();
        Parts.Add<bonusShotScript>(go).bonusProjectileType = shot;
        return go;
    }

    /// <summary>What every block and enemy carries: body, lift for the gravity shot, particles, sound, reflection.</summary>
    static void Body(GameObject go, float mass = 1)
    {
        go.AddComponent<Rigidbody>().mass = mass;
        // ConstantForce starts with Unity's default zero force, so it does nothing until a script
        // sets it.
        go.AddComponent<ConstantForce>();
        // The legacy emitter is added with emit off, so no particles appear until a script turns
        // it on.
        go.AddComponent<ParticleEmitter>().emit = false;
        Parts.Audio(go);
        Parts.Add<mirrorScript>(go);
        Parts.Add<meshSubdivisionScript>(go);
    }

    /// <summary>An ordinary wooden block of the edge: its health is fullHealth x volume / 1000.</summary>
    static GameObject Block(string name, Vector3 at, float edge, float fullHealth, Level l, GameObject damageText, float height = 0)
    {
        // A height of 0 means a cube of the edge. Any positive height replaces only the y size.
        var go = Parts.Block(name, l.blocksAnchor, at, new Vector3(edge, height > 0 ? height : edge, edge), null, 10);
        var b = Parts.Add<commonBlockScript>(go);
        (b.damageText, b.destroyable, b.fullHealth, b.scoreMultiplyer) = (damageText, true, fullHealth, 2500);
        (b.defaultMaterial, b.crackedVersionMat, b.destroyParticleColor) = (go.renderer.material, Parts.Mat(name + "Cracked"), Color.gray);
        // Each block makes its own destroyParticles instance.
        b.destroyParticleSystem = Parts.Particles(Engine.Prefab("destroyParticles"));
        (b.impactSounds, b.destroySound) = (Parts.Sounds("impact"), Parts.Sounds("woodBreak"));
        Body(go);
        return go;
    }

    /// <summary>An enemy of the health (a hit faster than 10 takes its speed off), with its marker.</summary>
    static GameObject Enemy(string name, Vector3 at, float health, Level l, GameObject damageText)
    {
        // Enemies are always 2-unit cubes. Parts.Block receives "enemy" as its fifth argument and
        // no sixth.
        var go = Parts.Block(name, l.blocksAnchor, at, new Vector3(2, 2, 2), "enemy");
        var marker = Parts.Obj("enemyMarker", go, new Vector3(0, 1, 0));
        Parts.Particles(marker);
        Parts.Add<enemyMarkerScript>(marker);
        var e = Parts.Add<enemyScript>(go);
        (e.defaultMaterial, e.crackedVersionMat, e.damageText, e.fullHealth, e.destroySound) = (go.renderer.material, Parts.Mat("enemyCracked"), damageText, health, Parts.Sounds("enemyBreak"));
        // An enemy's mass of 8 is eight times Body's default of 1, used by every block.
        Body(go, 8);
        return go;
    }
}
