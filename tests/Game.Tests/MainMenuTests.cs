/*
 * Plays the main menu scene and checks its behaviour through PlayerPrefs keys, scene objects,
 * camera animation states and the shared text log (sound, scene, URL and quit lines) that GameTest
 * provides. Start loads the menu and can first set menuFromGame, which skips the intro camera
 * move. Click and Move drive buttons, and Move waits out the 2.1 s camera clip, because a click
 * made while a clip plays is ignored. Most facts end with NoErrors, which scans the same log for
 * exception or error lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu's jobs (1 to 7, 9, 24 and 25), played in the example's mainMenu scene.
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Setting menuFromGame before the load makes the menu behave as if it were reached from a
    /// level, and the single step lets the scene run once before any check.
    /// </summary>
    static void Start(bool fromGame = false)
    {
        if (fromGame) PlayerPrefs.SetInt("menuFromGame", 1);
        Engine.LoadScene("mainMenu");
        Engine.Step();
    }

    /// <summary>
    /// With the default wait of zero, the click returns at once. The tests pass 2.1 when a camera
    /// clip must finish before the next click counts.
    /// </summary>
    static void Click(string path, float wait = 0)
    {
        Engine.Click(Find(path));
        if (wait > 0) Engine.Wait(wait);
    }

    /// <summary>
    /// Reads the named clip's state from the main camera, so enabled, speed, time and length can be
    /// checked.
    /// </summary>
    static AnimationState Clip(string name) => Find("mainCamera").animation[name];
    /// <summary>
    /// Takes a direct child of the found object by name. If no such child exists, the gameObject
    /// access throws.
    /// </summary>
    static GameObject Child(string path, string child) => Find(path).transform.Find(child).gameObject;
    /// <summary>
    /// If no object is tagged musicPlayer, this throws instead of returning null, so every use also
    /// asserts that the player exists.
    /// </summary>
    static AudioSource Music => GameObject.FindGameObjectWithTag("musicPlayer").audio;

    /// <summary>
    /// A scene counts as reached once the log holds a "scene: " line naming it.
    /// </summary>
    bool Reached(string scene) => log.Contains("scene: " + scene);
    void NoErrors() => Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));

    // Job 1
    [Fact]
    public void FirstRunStoresTheDefaultsAndEveryStartItsSettings()
    {
        // These four keys are set before the first start to show that every start writes them back
        // to 0.
        PlayerPrefs.SetInt("testing_mode", 1);
        PlayerPrefs.SetInt("showFps", 1);
        PlayerPrefs.SetInt("cumulativeScore", 7);
        PlayerPrefs.SetInt("levelScore", 120);
        Start();
        foreach (var key in new[] { "firstRun", "reflections", "showDemage", "fracturing", "quality", "sound", "music", "level", "premium" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        foreach (var key in new[] { "testing_mode", "showFps", "cumulativeScore", "levelScore" })
            Assert.Equal(0, PlayerPrefs.GetInt(key));
        Assert.Equal(5, PlayerPrefs.GetInt("credits"));
        // The first start leaves antialiasing at 0, while the later start in the next fact gives
        // 4.
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.True(Music.isPlaying);
        Assert.Contains("sound: track0 (volume 1)", log);
        NoErrors();
    }

    [Fact]
    public void FirstRunDefaultsAreNotSetAgainOnALaterStart()
    {
        // Values changed between two starts must survive the second start, so the first-run branch
        // runs only once.
        Start();
        PlayerPrefs.SetInt("credits", 9);
        PlayerPrefs.SetInt("reflections", 0);
        PlayerPrefs.SetInt("level", 3);
        Start();
        Assert.Equal(9, PlayerPrefs.GetInt("credits"));
        Assert.Equal(0, PlayerPrefs.GetInt("reflections"));
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Assert.Equal(4, QualitySettings.antiAliasing);
    }

    // Job 2
    [Fact]
    public void MusicPlaysTrack0ThenTrack1ThenTheNextAndThePlayerSurvivesLoads()
    {
        Start();
        var player = GameObject.FindGameObjectWithTag("musicPlayer");
        // The first track plays at start. By 6.5 s the second track is playing, and after 61 more
        // seconds the log holds two track1 entries.
        Assert.Equal("track0", Music.clip.name);
        Engine.Wait(6.5f);
        Assert.Equal("track1", Music.clip.name);
        Assert.True(Music.isPlaying);
        Engine.Wait(61);
        Assert.Equal(2, log.Count(l => l == "sound: track1 (volume 1)"));
        // Reloading the menu must keep the same single player instance and switch it back to
        // track0.
        Start();
        Assert.Same(player, GameObject.FindGameObjectsWithTag("musicPlayer").Single());
        Assert.Equal("track0", Music.clip.name);
        NoErrors();
    }

    // Job 3
    static void Move(string button, string clip, int speed)
    {
        Click(button);
        Assert.True(Clip(clip).enabled);
        Assert.Equal(speed, Clip(clip).speed);
        Assert.Equal(speed > 0 ? 0 : Clip(clip).length, Clip(clip).time);
        Engine.Wait(2.1f);
    }

    [Fact]
    public void MenuButtonsPlayTheirCameraClipsAndShowTheirScreens()
    {
        // Arriving from a game puts the camera straight at defaultPosition with track1 already
        // playing, and clears the menuFromGame flag.
        Start(fromGame: true);
        Assert.Equal(Find("defaultPosition").transform.position, Find("mainCamera").transform.position);
        Assert.Equal("track1", Music.clip.name);
        Assert.Equal(0, PlayerPrefs.GetInt("menuFromGame"));
        Assert.False(Find("goToShopDefault").activeSelf);
        Move("play", "menuCameraLevels", 1);
        Assert.True(Find("levelsAnchor").activeSelf);
        Move("levelsBack", "menuCameraLevels", -1);
        Assert.False(Find("levelsAnchor").activeSelf);
        Move("options", "menuCameraOptions", 1);
        Move("optionsBack", "menuCameraOptions", -1);
        Move("help", "menuCameraHelp", 1);
        Move("helpBack", "menuCameraHelp", -1);
        Move("shop", "menuCameraShop", 1);
        Assert.True(Find("whackAcoin").renderer.enabled);
        Move("shopBack", "menuCameraShop", -1);
        Assert.False(Find("whackAcoin").renderer.enabled);
        Assert.Equal(1 + 8, log.Count(l => l == "sound: swoosh (volume 1)")); // the menu's opening, then each move
        // The transform is captured before the first credits click so its scroll can be followed
        // across both visits.
        var creditsText = Find("creditsTextAnchor").transform;
        Click("credits", 1);
        Assert.True(Clip("menuCameraCredits").enabled);
        Assert.True(Find("creditsAnchor").activeSelf);
        // One second into the credits, the text has scrolled to about 0.1 in local height.
        Assert.InRange(creditsText.localPosition.y, 0.09f, 0.11f);
        Assert.Contains("sound: click (volume 1)", log);
        Find("mainCamera").camera.fieldOfView = 40; // as the credits clip may leave it
        // Leaving after 0.04 s must still stop the clip, put the camera back at defaultPosition
        // and restore a field of view of 60.
        Click("creditsBack", 0.04f);
        Assert.False(Clip("menuCameraCredits").enabled);
        Assert.Equal(Find("defaultPosition").transform.position, Find("mainCamera").transform.position);
        Assert.Equal(60, Find("mainCamera").camera.fieldOfView);
        Assert.False(Find("creditsAnchor").activeSelf);
        // A second visit restarts the scroll from height 0. After 39 s the text is above 3.25, and
        // the back button sits at height 2 to three decimals.
        Click("credits");
        Assert.Equal(0, creditsText.localPosition.y);
        Engine.Wait(39);
        Assert.True(creditsText.localPosition.y > 3.25f);
        Assert.Equal(2, Find("creditsBack").transform.position.y, 3);
        // Only the menu's own load is logged, so no button on this path loaded another scene.
        Assert.Single(log, l => l.StartsWith("scene: "));
        NoErrors();
    }

    [Fact]
    public void AClickWhileTheCameraClipPlaysIsIgnored()
    {
        // Without the game flag, the camera starts at introPosition, and the intro clip is still
        // playing at 6.1 s.
        Start();
        Assert.Equal(Find("introPosition").transform.position, Find("mainCamera").transform.position);
        Engine.Wait(6.1f);
        Assert.True(Clip("menuCameraAnimation1").enabled);
        // This click is dropped, so no levels screen opens and no extra swoosh is logged. Three
        // seconds later, the same click works.
        Click("play");
        Assert.False(Find("levelsAnchor").activeSelf);
        Assert.Single(log, l => l == "sound: swoosh (volume 1)"); // the menu's opening only
        Engine.Wait(3);
        Click("play");
        Assert.True(Find("levelsAnchor").activeSelf);
    }

    // Job 4
    [Fact]
    public void AnOpenCubeShowsItsPercentageAndLoadsItsLevelThroughTheLoadingScreen()
    {
        // Only level_1_1 is marked playable, with 70 percent, so it shows "70%" and the plain
        // label. level_1_2 stays locked, with no percentage.
        PlayerPrefs.SetInt("level_1_1_playable", 1);
        PlayerPrefs.SetInt("level_1_1_percentage", 70);
        Start(fromGame: true);
        Click("play", 2.1f);
        Assert.Equal("70%", Child("level_1_1", "percentage").GetComponent<TextMesh>().text);
        Assert.True(Child("level_1_1", "percentage").activeSelf);
        Assert.Equal("labelText", Child("level_1_1", "label").renderer.material.name);
        Assert.Equal("lockedText", Child("level_1_2", "label").renderer.material.name);
        Assert.False(Child("level_1_2", "percentage").activeSelf);
        Click("level_1_1");
        Engine.Step();
        Assert.Equal("loadingscreen", Application.loadedLevelName);
        // Substring(5) takes the number after "track", so "track2" gives 2. While loading, the
        // music must have moved to track 2 or later.
        Assert.True(int.Parse(Music.clip.name.Substring(5)) >= 2);
        Engine.Wait(0.6f);
        Assert.True(Reached("level_1_1"));

        // The intro cube loads through the same loading screen.
        Start(fromGame: true);
        Click("play", 2.1f);
        Click("intro");
        Engine.Step();
        Assert.Equal("loadingscreen", Application.loadedLevelName);
        Engine.Wait(0.6f);
        Assert.True(Reached("intro"));
    }

    [Fact]
    public void ALockedCubeIgnoresItsClickUntilTestingMode()
    {
        // Clicking a locked cube leaves the menu loaded and logs no click sound.
        Start(fromGame: true);
        Click("play", 2.1f);
        Click("level_1_2");
        Engine.Step();
        Assert.Equal("mainMenu", Application.loadedLevelName);
        Assert.DoesNotContain("sound: click (volume 1)", log);
        // With testing_mode set, the levels screen is left and reopened, and then the same locked
        // cube loads.
        PlayerPrefs.SetInt("testing_mode", 1);
        Click("levelsBack", 2.1f);
        Click("play", 2.1f);
        Click("level_1_2");
        Engine.Step();
        Assert.Equal("loadingscreen", Application.loadedLevelName);
    }

    [Fact]
    public void ThePagersStopAndHideAtEachEnd()
    {
        // The levels screen opens on chapter1 with the back pager hidden: no renderer, no collider
        // and no arrow renderer.
        Start(fromGame: true);
        Click("play", 2.1f);
        GameObject fwd = Find("paginatorFwd"), back = Find("paginatorBack");
        Assert.True(Find("chapter1").activeSelf);
        Assert.False(back.renderer.enabled || back.collider.enabled || Child("paginatorBack", "arrow").renderer.enabled);
        // Four forward clicks from chapter 0 stop at 3, because the last click is ignored at the
        // end. The premium chapter then shows, and the forward pager is hidden.
        for (int i = 0; i < 4; i++) Click("paginatorFwd");
        Assert.Equal(3, PlayerPrefs.GetInt("currentChapter"));
        Assert.True(Find("premiumChapter").activeSelf && Find("level_103_10").activeSelf);
        Assert.False(Find("chapter3").activeSelf || Find("goToShop").activeSelf);
        Assert.False(fwd.renderer.enabled || fwd.collider.enabled);
        Assert.True(back.renderer.enabled && back.collider.enabled);
        // Four back clicks likewise stop at 0, which brings chapter1 and the forward pager back
        // and hides the back pager.
        for (int i = 0; i < 4; i++) Click("paginatorBack");
        Assert.Equal(0, PlayerPrefs.GetInt("currentChapter"));
        Assert.True(Find("chapter1").activeSelf && fwd.renderer.enabled);
        Assert.False(Find("premiumChapter").activeSelf || back.renderer.enabled);
        NoErrors();
    }

    [Fact]
    public void WithoutPremiumThePremiumChapterShowsTheShopLink()
    {
        Start(fromGame: true);
        // premium is cleared after Start, because the first-run defaults written there set it to
        // 1. currentChapter 3 opens the levels screen on the premium chapter.
        PlayerPrefs.SetInt("premium", 0);
        PlayerPrefs.SetInt("currentChapter", 3);
        Click("play", 2.1f);
        Assert.False(Find("level_101_1").activeSelf || Find("level_103_10").activeSelf);
        // The shop link plays its own clip and hides both the levels screen and itself.
        Click("goToShop");
        Assert.True(Clip("goToShop").enabled);
        Assert.False(Find("levelsAnchor").activeSelf);
        Assert.False(Find("goToShop").activeSelf);
    }

    // Job 5
    [Fact]
    public void TheLoadingObjectSplitsTheNextLevelsName()
    {
        Start();
        // The name is split at its underscores, so "a_2_5" yields the name "a" and the chapter 2.
        Find("loading").SendMessage("setLevelToLoad", "a_2_5");
        Engine.Wait(0.5f);
        var loading = Find("loading").GetComponent<loadingScreenScript>();
        Assert.Equal("a", loading.getNextLevelName());
        Assert.Equal(2, loading.getNextLevelChapter());
    }

    // Job 6
    [Fact]
    public void OptionButtonsFlipTheirKeysShowAndApplyThem()
    {
        // Each of the six buttons turns its key from the default 1 to 0. After 0.2 s every
        // indicator shows off, antialiasing is 0, the music is stopped and the listener volume is
        // 0.
        Start();
        Click("options", 2.1f);
        var options = new[] { ("reflectionsAnchor", "reflections"), ("demageAnchor", "showDemage"), ("fracturingAnchor", "fracturing"),
            ("musicAnchor", "music"), ("soundAnchor", "sound"), ("qualityAnchor", "quality") };
        Assert.Equal("Antialiasing", Child("qualityAnchor", "qualityText").GetComponent<TextMesh>().text);
        Assert.All(options, o => Assert.Equal("indicatorOn", Child(o.Item1, "indicator").renderer.material.name));
        foreach (var (button, key) in options)
        {
            Click(button);
            Assert.Equal(0, PlayerPrefs.GetInt(key));
        }
        Engine.Wait(0.2f);
        Assert.All(options, o => Assert.Equal("indicatorOff", Child(o.Item1, "indicator").renderer.material.name));
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.False(Music.isPlaying);
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Find("restartNeeded").activeSelf);
        Assert.True(Child("musicSwitch", "musicOn").activeSelf);

        // With sound still off, switching music back on sets its key but does not play it. Turning
        // sound on then starts the music, and a last music click stops it again.
        Click("musicSwitch");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.False(Music.isPlaying);
        Click("soundSwitch", 0.2f);
        Assert.True(Child("soundSwitch", "soundOn").activeSelf && !Child("soundSwitch", "soundOff").activeSelf);
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Music.isPlaying);
        Click("musicSwitch");
        Assert.True(Child("musicSwitch", "musicOff").activeSelf && !Child("musicSwitch", "musicOn").activeSelf);
        Assert.False(Music.isPlaying);
        NoErrors();
    }

    // Job 7
    [Fact]
    public void HelpItemsTurnThePageToTheirPictureAndBack()
    {
        // Two help items are clicked in a row, and the picture page appears only between 0.4 and
        // 0.6 s later, showing the second item's texture.
        Start(fromGame: true);
        Click("help", 2.1f);
        Click("helpItem1");
        Click("helpItem2");
        Engine.Wait(0.4f);
        Assert.False(Find("pictureAnchor").activeSelf);
        Engine.Wait(0.2f);
        Assert.True(Find("pictureAnchor").activeSelf);
        Assert.False(Find("menuItemsAnchor").activeSelf);
        Assert.Equal("helpShots", Find("picture").renderer.material.mainTexture.name);
        Engine.Wait(0.5f);
        // Going back to the list hides the picture. The three clicks in this fact leave two click
        // sounds in the log.
        Click("helpList", 0.6f);
        Assert.False(Find("pictureAnchor").activeSelf);
        Assert.True(Find("menuItemsAnchor").activeSelf);
        Assert.Equal(2, log.Count(l => l == "sound: click (volume 1)"));
        NoErrors();
    }

    // Job 9
    [Fact]
    public void TheShopShowsTheCreditsAndWhackingTheCoinEarnsOne()
    {
        Start(fromGame: true);
        Assert.True(Find("coin").activeSelf);
        Assert.Equal("5", Find("coinText").GetComponent<TextMesh>().text);
        // Whacking the coin before the shop is open earns nothing: the credits go from 5 to 6 only
        // after the shop's click.
        Click("whackAcoin");
        Click("shop", 2.1f);
        Click("whackAcoin");
        Assert.Equal(6, PlayerPrefs.GetInt("credits"));
        Assert.Equal("6", Find("coinText").GetComponent<TextMesh>().text);
        // Earning a coin emits 100 particles and ends the log with the coinBuy sound.
        Assert.Equal(100, Find("buyEffect").GetComponent<ParticleSystem>().emitted);
        Assert.Equal("sound: coinBuy (volume 1)", log.Last());
        // A shop item click must add no log line at all, and once the shop is left, whacking stops
        // paying.
        int lines = log.Count;
        Click("shopItem1");
        Assert.Equal(lines, log.Count);
        Click("shopBack", 2.1f);
        Click("whackAcoin");
        Assert.Equal(6, PlayerPrefs.GetInt("credits"));
        // Reloading the menu must not duplicate the inappAnchor-tagged object.
        Start(fromGame: true);
        Assert.Single(GameObject.FindGameObjectsWithTag("inappAnchor"));
        NoErrors();
    }

    [Fact]
    public void TheLikeRewardIsGivenOnce()
    {
        Start(fromGame: true);
        Click("shop", 2.1f);
        // One like click opens two URLs, marks liked, adds one credit to reach 6 and removes the
        // plusCoin object.
        Click("like", 2.1f);
        Assert.Equal(2, log.Count(l => l.StartsWith("open URL: ")));
        Assert.Equal(1, PlayerPrefs.GetInt("liked"));
        Assert.Equal(6, PlayerPrefs.GetInt("credits"));
        Assert.Equal("6", Find("coinText").GetComponent<TextMesh>().text);
        Assert.Null(Engine.Find("plusCoin"));
        // A second like, and a fresh menu load, neither pay again nor bring plusCoin back.
        Click("like", 2.1f);
        Assert.Equal(6, PlayerPrefs.GetInt("credits"));
        Start(fromGame: true);
        Assert.Null(Engine.Find("plusCoin"));
    }

    // Job 24
    [Fact]
    public void ExitQuits()
    {
        Start();
        Click("exit");
        // The click sound is logged just before quit, and quitting is requested.
        Assert.Equal(new[] { "sound: click (volume 1)", "quit" }, log.Skip(log.Count - 2));
        Assert.True(Engine.QuitRequested);
    }

    // Job 25
    [Fact]
    public void GlassBoxesFallAndShatterAndTheGlowsSlide()
    {
        Start();
        var box = Find("glassBox(Clone)");
        // The spawned box starts at height 20, to one decimal.
        Assert.Equal(20, box.transform.position.y, 1);
        // A box of two materials, each on half of its triangles, shatters into all of them.
        var mesh = box.GetComponent<MeshFilter>().mesh = Parts.Cube();
        var triangles = mesh.triangles;
        mesh.subMeshCount = 2;
        // The assertion expects a cube of 12 triangles, so the first 18 indices form 6 triangles
        // on the first material and the other 6 go to "frame".
        mesh.SetTriangles(triangles.Take(18).ToArray(), 0);
        mesh.SetTriangles(triangles.Skip(18).ToArray(), 1);
        box.renderer.materials = new[] { box.renderer.material, new Material(Shader.Find("Diffuse")) { name = "frame" } };
        // By 2.5 s the box is gone, leaving one Triangle shard per triangle, six of them in the
        // frame material.
        Engine.Wait(2.5f);
        Assert.Null(Engine.Find("glassBox(Clone)"));
        var shards = ((MeshRenderer[])Object.FindObjectsOfType(typeof(MeshRenderer))).Where(r => r.name.StartsWith("Triangle")).ToList();
        Assert.Equal((12, 6), (shards.Count, shards.Count(r => r.material.name == "frame")));
        Engine.Wait(0.6f);
        // Scaling by (1, 0, 1) drops the height, so this requires the next box to spawn off the
        // vertical axis.
        Assert.NotEqual(Vector3.zero, Vector3.Scale(Find("glassBox(Clone)").transform.position, new Vector3(1, 0, 1)));
        // Over 700 steps, glow0 must stay within ±40 in z and be strictly inside ±39 at least
        // once, so it moves rather than resting at an end.
        bool between = false;
        for (int i = 0; i < 700; i++, Engine.Step())
        {
            float z = Find("glow0").transform.position.z;
            Assert.InRange(z, -40, 40);
            between |= z > -39 && z < 39;
        }
        Assert.True(between);
        NoErrors();
    }
}
