// The main menu scene, built by the example host: the menu camera and its moves, the settings, the
// music and sound players, the menu's screens (levels, options, help, credits, shop) with their
// buttons, and the scenery (glass boxes falling on the ground, glows sliding between borders).
using System.Linq;
using UnityEngine;

/// <summary>
/// MainMenu builds the whole main menu scene in one Build call. The screens are parented under
/// anchors spread along x, the camera's clips move it between them, and every screen but the main
/// one starts inactive.
/// </summary>
public static class MainMenu
{
    public static void Build()
    {
        // The music player survives loads: only the first load of the menu holds it.
        if (GameObject.FindGameObjectWithTag("musicPlayer") == null) Parts.MusicPlayer();

        // The menu camera's Camera component keeps its defaults. Its animation clips and
        // mainCameraMenuScript do the moving.
        var camera = Parts.Obj("mainCamera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        // The camera holds seven clips: the intro, one for each screen, and goToShop.
        Parts.Anim(camera, ("menuCameraAnimation1", 3), ("menuCameraLevels", 2), ("menuCameraOptions", 2), ("menuCameraHelp", 2),
            ("menuCameraShop", 2), ("menuCameraCredits", 2), ("goToShop", 2));
        var cameraScript = Parts.Add<mainCameraMenuScript>(camera);
        // Its places stand far enough back that every screen is in its view, and a click meets its button, not a neighbour.
        cameraScript.introPosition = Parts.Obj("introPosition", null, new Vector3(0, 30, -220)).transform;
        // The intro place is pitched 20 degrees down, from y 30. The default place gets only a
        // position.
        cameraScript.introPosition.rotation = Quaternion.Euler(20, 0, 0);
        cameraScript.defaultPosition = Parts.Obj("defaultPosition", null, new Vector3(0, 10, -200)).transform;

        // The scene-wide players, options holders, loading screen and inapp anchor are created
        // once here, with no field wiring.
        Parts.Add<globalOptionsScript>(Parts.Obj("globalOptions"));
        Parts.Add<develOptionsScript>(Parts.Obj("develOptions"));
        Parts.MenuSoundPlayer();
        Parts.GenericSoundPlayer();
        Parts.Loading();
        Parts.Add<inappAnchorScript>(Parts.Obj("inappAnchor", tag: "inappAnchor"));

        var background = Parts.Obj("menuBackground", null, new Vector3(0, 10, -50));
        Parts.Show(background, Parts.Mat("menuBackground"));
        Parts.Audio(background);
        Parts.Add<menuBackgroundScript>(background).swooshSound = Parts.Sound("swoosh", 0.5f);
        Parts.Anim(background, "menuBackgroundAnimation", 1, "playSwoosh", 0).playAutomatically = true;

        // Buttons are 4 by 1 by 1 blocks. The main screen's column, spaced 2 apart in y from 14
        // down to 4, leaves 1-unit gaps.
        GameObject Button(string name, GameObject parent, float x, float y) => Parts.Block(name, parent, new Vector3(x, y, 0), new Vector3(4, 1, 1));
        GameObject Icon(string name, GameObject parent) { var go = Parts.Obj(name, parent); Parts.Show(go, Parts.Mat(name)); return go; }

        // The main screen.
        var main = Parts.Obj("mainAnchor", null, new Vector3(0, 0, -60));
        var levelsAnchor = Parts.Obj("levelsAnchor", null, new Vector3(-40, 10, -60));
        var play = Parts.Add<playMenuScript>(Button("play", main, 0, 14));
        play.mainCamera = camera;
        play.levelsAnchor = levelsAnchor;
        Parts.Add<optionsMenuScript>(Button("options", main, 0, 12)).mainCamera = camera;
        Parts.Add<helpMenuScript>(Button("help", main, 0, 10)).mainCamera = camera;
        var creditsAnchor = Parts.Obj("creditsAnchor", null, new Vector3(-80, 10, -60));
        var credits = Parts.Add<creditsMenuScript>(Button("credits", main, 0, 8));
        credits.mainCamera = camera;
        credits.creditsAnchor = creditsAnchor;
        Parts.Add<shopMenuScript>(Button("shop", main, 0, 6)).mainCamera = camera;
        Parts.Add<exitMenuScript>(Button("exit", main, 0, 4));
        // goToShopDefault stands beside play, 8 units to the right, at the top row.
        Parts.Add<goToShopDefaultScript>(Button("goToShopDefault", main, 8, 14)).mainCamera = camera;
        // The music and sound switches sit 8 units left of the column. Each holds an on icon and
        // an off icon as children.
        var music = Parts.Add<musicScript>(Button("musicSwitch", main, -8, 4));
        music.musicOn = Icon("musicOn", music.gameObject);
        music.musicOff = Icon("musicOff", music.gameObject);
        var sound = Parts.Add<soundScript>(Button("soundSwitch", main, -8, 6));
        sound.soundOn = Icon("soundOn", sound.gameObject);
        sound.soundOff = Icon("soundOff", sound.gameObject);

        // Levels: the chapter pages with their pagers, a cube for each level named like its scene.
        var levelsBack = Parts.Add<levelsBackMenuScript>(Button("levelsBack", levelsAnchor, 0, -8));
        levelsBack.mainCamera = camera;
        levelsBack.levelsAnchor = levelsAnchor;
        // The chapters keep the order given, so index 0 is chapter1 and index 3 is premiumChapter.
        // Each is a child of the levels anchor.
        var chapters = new[] { "chapter1", "chapter2", "chapter3", "premiumChapter" }.Select(n => Parts.Obj(n, levelsAnchor)).ToArray();
        var goToShop = Parts.Add<goToShopScript>(Button("goToShop", levelsAnchor, 0, 0));
        goToShop.mainCamera = camera;
        goToShop.levelsAnchor = levelsAnchor;
        // The premium chapter's script is handed the goToShop button. That button is hidden at the
        // end of this section.
        Parts.Add<premiumChapterScript>(chapters[3]).goToshop = goToShop.gameObject;
        var fwd = Parts.Add<paginatorFwdLevelsMenuScript>(Button("paginatorFwd", levelsAnchor, 12, 0));
        var back = Parts.Add<paginatorBackLevelsMenuScript>(Button("paginatorBack", levelsAnchor, -12, 0));
        Icon("arrow", fwd.gameObject);
        Icon("arrow", back.gameObject);
        // The two pagers refer to each other and share the same chapters array.
        fwd.other = back.gameObject;
        back.other = fwd.gameObject;
        fwd.chaptersArray = back.chaptersArray = chapters;
        var lockedText = Parts.Mat("lockedText");
        // Cube makes a 2-unit level block with two clips. Level and the intro both use it.
        GameObject Cube(string name, GameObject chapter, float x)
        {
            var cube = Parts.Block(name, chapter, new Vector3(x, 0, 0), new Vector3(2, 2, 2));
            Parts.Anim(cube, ("levelCubeBump", 0.5f), ("menuLevelAnimation", 4));
            return cube;
        }
        // Level labels its cube with the scene name passed in. Its percentage text sits one unit
        // below the label and starts hidden.
        void Level(string name, GameObject chapter, float x)
        {
            var cube = Parts.Add<loadLevelMenuScript>(Cube(name, chapter, x));
            cube.mainCamera = camera;
            cube.text = Parts.Text(Parts.Obj("label", cube.gameObject), name);
            cube.textMaterial = lockedText;
            cube.percentage = Parts.Text(Parts.Obj("percentage", cube.gameObject, new Vector3(0, -1, 0)));
            cube.percentage.gameObject.SetActive(false);
        }
        // In chapter1 the cubes stand at x -6, -3, 0, 3 and 6. Being 2 wide, they leave 1-unit
        // gaps. The first cube, the intro, plays a cinematic rather than loading a level.
        Parts.Add<loadCinematicMenuScript>(Cube("intro", chapters[0], -6)).mainCamera = camera;
        Level("tutorial_1_1", chapters[0], -3);
        Level("tutorial_1_2", chapters[0], 0);
        Level("level_1_1", chapters[0], 3);
        Level("level_1_2", chapters[0], 6);
        Level("level_2_1", chapters[1], 0);
        Level("level_3_10", chapters[2], 0);
        Level("level_101_1", chapters[3], -3);
        Level("level_103_10", chapters[3], 3);
        // All chapters, the shop link and the levels screen start inactive.
        foreach (var chapter in chapters) chapter.SetActive(false);
        goToShop.gameObject.SetActive(false);
        levelsAnchor.SetActive(false);

        // Options: six switches with their indicators, and the restart-needed window.
        var optionsAnchor = Parts.Obj("optionsAnchor", null, new Vector3(40, 10, -60));
        Parts.Add<optionsBackMenuScript>(Button("optionsBack", optionsAnchor, 0, -8)).mainCamera = camera;
        // The window is 10 by 5 and stands one unit toward -z from the switches.
        var restartNeeded = Parts.Block("restartNeeded", optionsAnchor, new Vector3(0, 0, -1), new Vector3(10, 5, 1));
        Parts.Add<restartNeededScript>(restartNeeded);
        restartNeeded.SetActive(false);
        var indicatorMaterials = new[] { Parts.Mat("indicatorOff"), Parts.Mat("indicatorOn") };
        var options = new[] { "reflectionsAnchor", "demageAnchor", "fracturingAnchor", "musicAnchor", "soundAnchor", "qualityAnchor" };
        for (int i = 0; i < options.Length; i++)
        {
            // y = 5 - 2 i places the six switches at 5, 3, 1, -1, -3 and -5.
            var option = Parts.Add<optionButtonScript>(Button(options[i], optionsAnchor, 0, 5 - 2 * i));
            option.indicator = Icon("indicator", option.gameObject);
            option.indicatorMaterial = indicatorMaterials;
            option.restartNeededWindow = restartNeeded;
        }
        // transform.Find searches only direct children by name. It finds qualityAnchor because
        // Button parented it straight under optionsAnchor.
        Parts.Text(Parts.Obj("qualityText", optionsAnchor.transform.Find("qualityAnchor").gameObject), "Quality");

        // Help: the list of items, and the picture with its way back to the list; the page turns between them.
        var helpAnchor = Parts.Obj("helpAnchor", null, new Vector3(80, 10, -60));
        Parts.Anim(helpAnchor, ("helpNextAnimation", 1));
        Parts.Add<helpBackScript>(Button("helpBack", helpAnchor, 0, -8)).mainCamera = camera;
        var menuItemsAnchor = Parts.Obj("menuItemsAnchor", helpAnchor);
        var pictureAnchor = Parts.Obj("pictureAnchor", helpAnchor);
        var pictures = Parts.Add<helpPictureAnchorScript>(pictureAnchor);
        pictures.picture = Icon("picture", pictureAnchor);
        pictures.pictures = new[] { Parts.Tex("helpAim"), Parts.Tex("helpShots"), Parts.Tex("helpBlocks") };
        // The loop bound follows the pictures array, so a third texture gives a third item. i runs
        // -1 to 2 at y 6, 4, 2 and 0. -1 is the helpList button on the picture page.
        for (int i = -1; i < pictures.pictures.Length; i++)
        {
            var item = Parts.Add<helpItemScript>(Button(i < 0 ? "helpList" : "helpItem" + i, i < 0 ? pictureAnchor : menuItemsAnchor, 0, 4 - 2 * i));
            item.mainCamera = camera;
            item.helpAnchor = helpAnchor;
            item.pictureAnchor = pictureAnchor;
            item.menuItemsAnchor = menuItemsAnchor;
            item.pictureIndex = i;
        }
        pictureAnchor.SetActive(false);

        // Credits: the text rises on its own anchor, from its start each time the screen opens.
        var creditsTextAnchor = Parts.Obj("creditsTextAnchor", creditsAnchor);
        Parts.Add<creditsTextAnchorScript>(creditsTextAnchor);
        // The credits text is set inline, with its line breaks.
        Parts.Text(Parts.Obj("creditsText", creditsTextAnchor), "Design, code, art and music\nby the game's makers\n\nThanks for playing!");
        var creditsBack = Parts.Add<creditsBackScript>(Button("creditsBack", creditsAnchor, 0, -8));
        creditsBack.mainCamera = camera;
        creditsBack.creditsAnchor = creditsAnchor;
        // creditsBack receives the camera's default place from mainCameraMenuScript.
        creditsBack.defaultCameraPosition = cameraScript.defaultPosition;
        creditsAnchor.SetActive(false);

        // Shop: the whack-a-coin game, the coin indicator, the like button with its +coin badge and the shop items.
        var shopAnchor = Parts.Obj("shopAnchor", null, new Vector3(0, 30, -60));
        Parts.Add<shopBackMenuScript>(Button("shopBack", shopAnchor, 0, -8)).mainCamera = camera;
        var coinIndicator = Parts.Obj("coinIndicator", shopAnchor, new Vector3(-6, 5, 0), "coinIndicator");
        Parts.Audio(coinIndicator, Parts.Sound("coinBuy", 0.5f));
        var indicator = Parts.Add<coinIndicatorScript>(coinIndicator);
        indicator.coin = Icon("coin", coinIndicator);
        Parts.Add<coinIndicatorRotateScript>(indicator.coin);
        indicator.text1 = Parts.Text(Parts.Obj("coinText", coinIndicator)).gameObject;
        indicator.text2 = Parts.Text(Parts.Obj("coinTextShadow", coinIndicator)).gameObject;
        // indicator.texts holds only the "coins" label object here.
        indicator.texts = Parts.Text(Parts.Obj("coinLabel", coinIndicator), "coins").gameObject;
        indicator.buyEffect = Parts.Particles(Parts.Obj("buyEffect", coinIndicator));
        Parts.Add<whackAcoinScript>(Parts.Block("whackAcoin", shopAnchor, new Vector3(4, 0, 0), Vector3.one)).coinIndicator = coinIndicator;
        var like = Parts.Add<fbScript>(Button("like", shopAnchor, -6, -2));
        like.coinIndicator = coinIndicator;
        like.plusCoin = Icon("plusCoin", like.gameObject);
        Parts.Add<plusCoinScript>(like.plusCoin);
        // The three shop items stand at x 10, at y 4, 2 and 0.
        for (int i = 1; i <= 3; i++) Parts.Add<shopItemScript>(Button("shopItem" + i, shopAnchor, 10, 6 - 2 * i));

        // Scenery: glass boxes falling on the ground, glows sliding between their borders.
        var glassBox = Engine.Prefab("glassBox");
        // The glass box prefab is 1.5 units on each side. It gets a collider and a rigidbody, so
        // it falls and lands on the 100 by 100 ground, whose top is at y 0.
        glassBox.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Parts.Show(glassBox, Parts.Mat("glass"));
        glassBox.AddComponent<BoxCollider>();
        glassBox.AddComponent<Rigidbody>();
        Parts.Add<menuGlassBox>(glassBox);
        // The spawner at y 20 is handed the prefab.
        Parts.Add<glassBoxSpawnScript>(Parts.Obj("glassBoxSpawner", null, new Vector3(0, 20, 0))).glassBox = glassBox;
        Parts.Add<groundScript>(Parts.Block("ground", null, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100)));
        var glows = Parts.Obj("glows");
        // For glow 0, zx is true: its borders sit at z -40 and 40, and its positions at x -20, 0
        // and 20. Glow 1 swaps the axes, with borders on x and positions on z.
        for (int i = 0; i < 2; i++)
        {
            var glow = Parts.Add<glowScript>(Icon("glow" + i, glows));
            glow.zx = i == 0;
            Vector3 along = glow.zx ? Vector3.forward : Vector3.right, across = glow.zx ? Vector3.right : Vector3.forward;
            glow.firstBorder = Parts.Obj("border", glows, along * -40);
            glow.secondBorder = Parts.Obj("border", glows, along * 40);
            glow.positions = new[] { -20, 0, 20 }.Select(a => Parts.Obj("position", glows, across * a)).ToArray();
        }
    }
}
