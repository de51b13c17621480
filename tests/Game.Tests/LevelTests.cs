/*
 * Plays whole levels through the engine with simulated presses, drags and clicks, and checks the
 * scene objects, PlayerPrefs values and the sound and scene log that result. Each test begins with
 * Load, which writes settings into PlayerPrefs, loads a scene and waits 1.1 s before any input.
 * Fire and Turn are GameTest.Drag at fixed screen points, so their pixel counts become power and
 * degrees. Engine.Step and Engine.Wait then advance the game, and so set the moment each assertion
 * looks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>Starts the level with the settings the main menu's first run stores.</summary>
    static void Load(string scene, int credits = 5)
    {
        // Each listed option key is set to 1, and credits defaults to 5, which the bonus-shot
        // tests read back as the coin text "5" and as the 4 left after one purchase.
        foreach (var key in new[] { "sound", "music", "reflections", "showDemage", "fracturing", "quality", "level" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("credits", credits);
        Engine.LoadScene(scene);
        Engine.Wait(1.1f);
    }

    /// <summary>Pulls the fire icon down: 25 pixels give 7% power (3500), one the least that fires.</summary>
    static void Fire(float pull = 25) => Drag(740, 540, 0, -pull);

    /// <summary>Turns the catapult by dragging off the fire icon: 32 pixels a degree, up to 22 in one drag.</summary>
    static void Turn(float degrees) => Drag(degrees > 0 ? 40 : 760, 300, degrees * 32, 0);

    /// <summary>
    /// Goes through GameTest.Find, so a missing path throws with the path in its message.
    /// </summary>
    static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();

    // Job 11: aim and fire.
    [Fact]
    public void ADragTurnsTheCatapultAndAPullOnTheFireIconFiresTheStoneWithTheAimsAnglesAndForce()
    {
        Load("level_1_1");
        // 80 pixels right at 32 a degree give the 2.5 of yaw; 40 pixels down give the pitch of
        // 358.33, which is 1.67 degrees below level, or 24 pixels a degree, the same rate as the
        // 8.33 from 200 pixels in a later test.
        Drag(400, 300, 80, 40);
        Assert.Equal(new Vector3(358.33f, 2.5f, 0).ToString(), Find("podstava").transform.localEulerAngles.ToString());
        // The pull is held over several frames instead of calling Fire, so the power text and the
        // forecast can be checked before release; a pull of 50 pixels shows 13%.
        Engine.Mouse(740, 540, true);
        Engine.Step();
        Engine.Mouse(740, 490, true);
        Engine.Step(3);
        Assert.Equal("13%", Get<TextMesh>("powerText").text);
        Assert.True(Find("trailForecast").activeSelf && Find("impactIcon").activeSelf);
        // The forecast line starts at the catapult's fire point.
        Assert.Equal(Find("playerFire").transform.position, Get<LineRenderer>("trailForecast").positions[0]);
        var forecast = Get<LineRenderer>("trailForecast").material;
        // One more frame with the pull held must keep the same forecast material object, not a new
        // one.
        Engine.Step();
        Assert.Same(forecast, Get<LineRenderer>("trailForecast").material);
        Assert.Contains("sound: aim (volume 1)", log);
        // The impact icon's place is kept before release, to compare with where the stone lands.
        var impact = Find("impactIcon").transform.position;
        Engine.Mouse(740, 490, false);
        Engine.Wait(0.5f);
        var stone = Find("stone(Clone)");
        var v = stone.rigidbody.velocity;
        // The heading taken from the velocity's x and z must match the 2.5 degrees of yaw, to 2
        // decimals.
        Assert.Equal(2.5, System.Math.Atan2(v.x, v.z) * Mathf.Rad2Deg, 2);
        Assert.Equal(16 * Mathf.Cos(46.67f * Mathf.Deg2Rad), new Vector3(v.x, 0, v.z).magnitude, 2);
        Assert.Null(stone.transform.parent);
        // One of the three shot icons is gone once the stone has left.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("shotIcon").Length);
        // The impact icon stood where the stone first touches the ground or a block.
        for (int i = 0; i < 500 && Physics.OverlapSphere(stone.transform.position, 0.25f).All(c => c.gameObject == stone); i++) Engine.Step();
        // The loop above steps until a collider other than the stone's lies within 0.25 of it, or
        // for at most 500 steps, and the stone must then be within 2 units of the forecast impact.
        Assert.InRange(Vector3.Distance(impact, stone.transform.position), 0, 2);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    // Job 12: the shot queue.
    [Fact]
    public void EachQueuedShotHasAnIconTheFirstIsArmedAndAFiredShotsIconDropsAsTheQueueTurns()
    {
        Load("level_1_1");
        var icons = GameObject.FindGameObjectsWithTag("shotIcon");
        // Level 1_1 queues three shots, and each icon sits under the next-shot anchor.
        Assert.Equal(3, icons.Length);
        Assert.All(icons, i => Assert.Equal(Find("nextShotAnchor").transform, i.transform.parent));
        Assert.True(Find("iconCursor").renderer.enabled && Find("stoneDummy").activeInHierarchy && Find("magicButton").activeSelf);
        Fire();
        Engine.Wait(0.7f);
        // By 0.7 s the fired shot's icon is retagged trashIcon and has a Rigidbody.
        Assert.Equal("trashIcon", icons[0].tag);
        Assert.NotNull(icons[0].rigidbody);
        Engine.Wait(3);
        // At 3.7 s the anchor has turned to 340 degrees about z, to 1 decimal.
        Assert.Equal(340, Find("nextShotAnchor").transform.localEulerAngles.z, 1);
        // Unity's Object-to-bool test is false once the icon has been destroyed.
        Assert.False(icons[0]);
        // The enemy is down, the level won: nothing more is armed.
        Engine.Wait(2);
        Assert.False(Find("stoneDummy").activeSelf);
        // There is exactly one reload sound over the whole test, though two shots were still
        // queued.
        Assert.Single(log, "sound: reload (volume 1)");
    }

    // Job 13: the special shots.
    [Fact]
    public void TheChainCarriesThePacksMotionTheBurstsSevenPelletsGoTheGravityShotLiftsBlocksAndTheRainbowClearsThem()
    {
        Load("level_1_2");
        // A pull of 1 pixel is the least that fires, and level 1_2's first shot is the chain.
        Fire(1);
        Engine.Wait(0.6f);
        // All seven links must share one velocity, so they move as a single pack, and that speed
        // must exceed 5.
        var links = Find("chain(Clone)").transform.Cast<Transform>().Select(t => t.rigidbody.velocity).ToList();
        Assert.Equal(7, links.Count);
        Assert.All(links, v => Assert.Equal(links[0], v));
        Assert.True(links[0].magnitude > 5);
        Assert.Null(Engine.Find("chainPack(Clone)"));
        // The camera follows the last link, Chain7.
        Assert.Equal(Find("chain(Clone)/Chain7").transform, Get<SmoothFollow>("mainCamera").target);
        Engine.Wait(5);
        // Five seconds later the chain has removed itself.
        Assert.Null(Engine.Find("chain(Clone)"));
        Fire(1);
        Engine.Wait(0.5f);
        // The burst splits into seven pellets, and the camera follows a spawned centre cursor
        // rather than any one pellet.
        Assert.Equal(7, Object.FindObjectsOfType(typeof(burstPelletScript)).Length);
        Assert.Equal(Find("centreCursor(Clone)").transform, Get<SmoothFollow>("mainCamera").target);
        Engine.Wait(3);
        Assert.Empty(Object.FindObjectsOfType(typeof(burstPelletScript)));
        Assert.Null(Engine.Find("burstPack(Clone)"));
        // The gravity shot breaks the first wooden block, lifts the one behind it and drops it.
        Engine.Wait(1);
        // The block is taken before the turn, because woodBlock2 is the one the gravity shot
        // should lift.
        var block = Find("woodBlock2");
        Turn(-15);
        Fire();
        Engine.Wait(6);
        Assert.True(block.transform.position.y > 2);
        // A y spin above 30 passes only if this shot's maxAngularVelocity was raised from its
        // default of 7, because the physics step clamps the spin's magnitude to that value.
        Assert.True(Find("gravityShot(Clone)").rigidbody.angularVelocity.y > 30);
        Engine.Wait(3);
        // Three seconds later the block is back down at a height of 1, to 3 decimals.
        Assert.Equal(1, block.transform.position.y, 3);
        // The rainbow strikes the ground by it: it flashes, and at 4 s it goes for 0.3 of its score.
        Engine.Wait(3);
        Turn(-5);
        Fire();
        Engine.Wait(3);
        // At 3 s the block's particle emitter is on.
        Assert.True(block.particleEmitter.emit);
        Engine.Wait(4);
        // By 7 s its collider is gone, and the level score is 5000, written as 2000 + 3000.
        Assert.Null(block.collider);
        Assert.Equal(2000 + 3000, PlayerPrefs.GetInt("levelScore"));
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    // Job 14: the level camera.
    [Fact]
    public void TheCameraFollowsTheShotLooksAtItNearTheGroundAndTheReloadAndEyeButtonsTakeItBack()
    {
        Load("level_1_1");
        var camera = Find("mainCamera");
        // The camera's starting place, compared once it has followed the shot and again once
        // reload brings it back.
        var home = camera.transform.position;
        Fire(1);
        Engine.Wait(0.5f);
        Assert.True(camera.GetComponent<SmoothFollow>().enabled);
        Assert.Equal(Find("stone(Clone)").transform, camera.GetComponent<SmoothFollow>().target);
        Assert.NotEqual(home, camera.transform.position);
        Engine.Wait(1.2f);
        // Near the ground the follow script gives way to the look-at script.
        Assert.True(camera.GetComponent<SmoothLookAt>().enabled && !camera.GetComponent<SmoothFollow>().enabled);
        Assert.True(Find("reloadButton").guiTexture.enabled);
        Engine.Click(Find("reloadButton"));
        Engine.Step();
        // Reload puts the camera back on exactly its start within one step.
        Assert.Equal(home, camera.transform.position);
        Assert.False(Find("reloadButton").guiTexture.enabled || camera.GetComponent<SmoothLookAt>().enabled);
        Engine.Wait(1);
        Assert.True(Find("fireIcon").guiTexture.enabled);
        Engine.Click(Find("eyeButton"));
        Engine.Step(2);
        Assert.True(Find("observingCamera").activeSelf);
        // The main camera keeps depth 0, and the observing camera renders after it at depth 1.
        Assert.Equal((0, 1), (camera.camera.depth, Find("observingCamera").camera.depth));
        Assert.False(Find("fireIcon").guiTexture.enabled);
        Engine.Click(Find("eyeButton"));
        Engine.Step(2);
        Assert.False(Find("observingCamera").activeSelf);
        Assert.True(Find("fireIcon").guiTexture.enabled);
    }

    // Job 15: the blocks.
    [Fact]
    public void AHardHitCracksAndBreaksABlockForItsScoreAndTheExplosiveOneBurstsPushingItsNeighbour()
    {
        Load("level_1_1");
        var block = Find("woodBlock");
        // woodBlock weighs 8 and scores 2000, the score later seen in levelScore and in the damage
        // text.
        Assert.Equal((8f, 2000), (block.rigidbody.mass, block.GetComponent<commonBlockScript>().score));
        // With reflections set to 1 by Load, a renderer named mirror must stand at (-5.4, -1, 20),
        // within 0.01.
        Assert.Contains((MeshRenderer[])Object.FindObjectsOfType(typeof(MeshRenderer)), r => r.name == "mirror" && Vector3.Distance(r.transform.position, new Vector3(-5.4f, -1, 20)) < 0.01f);
        Turn(-15);
        Fire();
        Engine.Wait(2.5f);
        // The broken block keeps its cracked material, though its renderer is off.
        Assert.Equal("woodBlockCracked", block.renderer.material.name);
        Assert.False(block.renderer.enabled);
        Assert.Equal(2000, PlayerPrefs.GetInt("levelScore"));
        Assert.Contains(log, l => l.StartsWith("sound: woodBreak"));
        // Exactly one damage text exists, and it shows the 2000 scored.
        var text = ((damageScript)Object.FindObjectsOfType(typeof(damageScript)).Single()).gameObject;
        Assert.Equal("2000", text.GetComponent<TextMesh>().text);
        float y = text.transform.position.y;
        Engine.Wait(0.5f);
        // Within 0.5 s the text rises by more than 3 units, and 0.6 s after that it is destroyed.
        Assert.True(text.transform.position.y > y + 3);
        Engine.Wait(0.6f);
        Assert.False(text);
        Engine.Wait(4);
        // The broken block itself is gone 4 s later.
        Assert.False(block);
        // Two drags of 23 degrees turn the other way, toward the explosive block.
        Turn(23);
        Turn(23);
        Fire();
        Engine.Wait(2.6f);
        // The explosive block adds 400, taking the score from 2000 to 2400.
        Assert.Equal(2400, PlayerPrefs.GetInt("levelScore"));
        Assert.False(Find("explosiveBlock").renderer.enabled);
        // Its bursting leaves 12 root-level Triangle pieces and pushes woodBlock3 past x 13.8.
        Assert.Equal(12, ((MeshFilter[])Object.FindObjectsOfType(typeof(MeshFilter))).Count(f => f.name.StartsWith("Triangle") && f.transform.parent == null));
        Assert.True(Find("woodBlock3").transform.position.x > 13.8f);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    // Job 16: the enemies.
    [Fact]
    public void AHardHitCracksAnEnemyTheNextBreaksItForItsScoreAndAtOneEnemyLeftTheLastClipPlays()
    {
        // Level 103_10 holds a plain enemy and a tough one, and the last clip is idle at the
        // start.
        Load("level_103_10");
        var (enemy, tough) = (Find("enemy"), Find("toughEnemy"));
        Assert.False(Find("lastAnimation").animation.isPlaying);
        Turn(15);
        Fire();
        Engine.Wait(2.5f);
        Assert.Equal("enemyCracked", tough.renderer.material.name);
        // One hard hit only cracks the tough enemy: it stays visible, and enemyMarker's emission
        // turns off.
        Assert.True(tough.renderer.enabled);
        Assert.False(Find("enemyMarker").particleSystem.enableEmission);
        Engine.Wait(2.5f);
        Turn(-15);
        Fire();
        Engine.Wait(2.5f);
        // The plain enemy breaks for 1000, and its particle emitter has particles.
        Assert.False(enemy.renderer.enabled);
        Assert.Equal(1000, PlayerPrefs.GetInt("levelScore"));
        Assert.True(enemy.particleEmitter.particleCount > 0);
        Assert.Contains(log, l => l.StartsWith("sound: enemyBreak"));
        Engine.Wait(5);
        Assert.False(enemy);
        // With one enemy left, the level_103_10_2 clip is enabled and the end menu stays closed.
        Assert.True(Find("lastAnimation").animation["level_103_10_2"].enabled);
        Assert.False(Find("endGameMenuBackground").activeSelf);
    }

    // Job 17: the end of the level, won; each full progress bar grants a credit and a level.
    [Fact]
    public void TheLastEnemyGoneWinsTheLevelUnlocksTheNextCountsTheScoreAndUnusedShotsAndAFullBarGrantsACredit()
    {
        // Starting 500 short of 20000 means the 3000 won crosses that mark: 19500 + 3000 = 22500
        // leaves the 2500 checked below, while credits go from 5 to 6 and the level from 1 to 2.
        PlayerPrefs.SetInt("cumulativeScore", 19500);
        Load("level_1_1");
        Fire();
        Engine.Wait(6);
        // Winning level_1_1 marks level_1_2 as playable.
        Assert.Equal(1, PlayerPrefs.GetInt("level_1_2_playable"));
        Assert.True(Find("endGameMenuBackground").activeSelf && Find("headerComplete").activeSelf && Find("next").activeSelf && Find("menuOpacity").activeSelf);
        Assert.False(Find("headerFailed").activeSelf || Find("fireIcon").activeSelf);
        Assert.Contains("sound: win (volume 1)", log);
        Assert.Contains("sound: progress (volume 1)", log);
        Engine.Wait(4);
        // The counted score is 3000, which also becomes the high score.
        Assert.Equal("3000", Get<TextMesh>("scoreValue").text);
        Assert.Equal((6, 2, 2500), (PlayerPrefs.GetInt("credits"), PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("cumulativeScore")));
        Assert.Equal(("2", "6"), (Get<TextMesh>("playerLevel").text, Get<endGameCoinScript>("endGameCoin").text1.text));
        Assert.Contains("sound: coinAdd (volume 1)", log);
        // The bar shows 2500 of the next level's 40000, scaled by the factor in the expected
        // value, to 4 decimals.
        Assert.Equal(2500f / 40000 * 0.6585692f, Find("progressBar").transform.localScale.x, 4);
        Assert.Equal((3000, 23), (PlayerPrefs.GetInt("level_1_1__highScore"), PlayerPrefs.GetInt("level_1_1_percentage")));
        Assert.True(Find("star").activeSelf);
        // Next goes through the loading screen to level_1_2 within 0.7 s.
        Engine.Click(Find("next"));
        Engine.Wait(0.7f);
        Assert.Equal("level_1_2", Application.loadedLevelName);
        Assert.Contains("scene: loadingscreen", log);
    }

    // Job 18: the in-level menu.
    [Fact]
    public void TheMenuOpensItsTabsTurnInAndBackWithClicksBlockedResumeClosesItAndExitGoesToTheMainMenu()
    {
        Load("level_1_1");
        Engine.Click(Find("menuButton"));
        Engine.Wait(0.6f);
        Assert.True(Find("menuBackground").activeSelf && Find("menuOpacity").activeSelf);
        // Each tab is opened, tested against clicks while it turns, and closed with its own back
        // button.
        foreach (var tab in new[] { "help", "options", "shop" })
        {
            Engine.Click(Find(tab));
            Engine.Step();
            Assert.True(Find(tab + "Tab").activeSelf && Find("disableClicksAnchor").activeSelf);
            Assert.True(Find("menuBackground").animation["menuRotate"].enabled);
            // While it turns, the blocker takes the clicks on another tab's entry and on resume.
            string other = tab == "help" ? "options" : "help";
            Engine.Click(Find(other));
            Engine.Click(Find("resume"));
            // After those clicks the menu must still be open and the other tab must not be shown.
            Engine.Step(2);
            Assert.True(Find("menuBackground").activeSelf && !Find(other + "Tab").activeSelf);
            // A wait of 1.1 s outlasts the turn, after which the click blocker is gone.
            Engine.Wait(1.1f);
            Assert.False(Find("disableClicksAnchor").activeSelf);
            Engine.Click(Find(tab + "Back"));
            Engine.Step();
            Assert.True(Find("menuBackground").animation["menuRotateBack"].enabled && Find("disableClicksAnchor").activeSelf);
            Engine.Wait(1.1f);
            Assert.False(Find(tab + "Tab").activeSelf || Find("disableClicksAnchor").activeSelf);
        }
        // Going from help straight to options also works, and resume then closes the whole menu.
        Engine.Click(Find("help"));
        Engine.Wait(1.1f);
        Engine.Click(Find("options"));
        Engine.Step();
        Assert.True(Find("optionsTab").activeSelf);
        Engine.Wait(1.1f);
        Engine.Click(Find("resume"));
        Engine.Step();
        Assert.False(Find("menuBackground").activeSelf || Find("menuOpacity").activeSelf);
        Engine.Click(Find("menuButton"));
        // exitToMenu is clicked in the same frame as the menu button, with no step between them,
        // and it sets menuFromGame at once.
        Engine.Click(Find("exitToMenu"));
        Assert.Equal(1, PlayerPrefs.GetInt("menuFromGame"));
        Engine.Wait(0.6f);
        // mainMenu is loaded within 0.6 s.
        Assert.Equal("mainMenu", Application.loadedLevelName);
    }

    // Job 19: the bonus shots.
    [Fact]
    public void TheMagicButtonOffersThreeBonusShotsAndOneBoughtWithACreditBecomesTheNextShotArmedFirst()
    {
        Load("level_1_1");
        Engine.Click(Find("magicButton"));
        // Three bonus buttons appear at once, before any step, together with the coin and the
        // opacity.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("bonusShotButton").Length);
        Assert.True(Find("coin").activeSelf && Find("opacity").activeSelf && Find("bonusShotAnchor").renderer.enabled);
        Engine.Step();
        // The coin text shows the 5 credits that Load stored.
        Assert.Equal("5", Get<TextMesh>("coin/coinText1").text);
        // Clicking the anchor with nothing chosen closes the offer and spends no credit.
        Engine.Click(Find("bonusShotAnchor"));
        Engine.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("bonusShotButton"));
        Assert.False(Find("coin").activeSelf || Find("opacity").activeSelf);
        Engine.Click(Find("magicButton"));
        Engine.Step();
        // Bomb and gravity are clicked in turn, yet one credit is spent, so 5 becomes 4 and the
        // bomb is armed first.
        Engine.Click(Find("bombButton(Clone)"));
        Engine.Click(Find("gravityShotButton(Clone)"));
        Engine.Click(Find("bonusShotAnchor"));
        Assert.Equal((4, "4"), (PlayerPrefs.GetInt("credits"), Get<TextMesh>("coin/coinText1").text));
        Assert.True(Find("opacity").activeSelf);
        Engine.Wait(2.2f);
        // After 2.2 s the queue holds four shot icons: the level's three plus the bought one.
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("shotIcon").Length);
        Assert.False(Find("opacity").activeSelf || Find("coin").activeSelf);
        Assert.True(Find("bombDummy").activeSelf);
        Engine.Wait(1);
        Fire();
        Engine.Wait(0.5f);
        Assert.NotNull(Engine.Find("bomb(Clone)"));
    }

    [Fact]
    public void NoShotLeavesAtMinimumPowerOrFromAPullOffTheFireIconWhichTurnsTheCatapultInstead()
    {
        Load("level_1_1");
        // A pull of 0 fires nothing; the drag from (740, 300) starts off the fire icon, so its 200
        // pixels up pitch the catapult by 200 / 24 = 8.33 degrees instead.
        Fire(0);
        Drag(740, 300, 0, -200);
        Engine.Wait(1);
        Assert.DoesNotContain("sound: fire (volume 1)", log);
        // All three shot icons remain, and no fire sound was logged.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("shotIcon").Length);
        Assert.Equal(8.33f, Find("podstava").transform.localEulerAngles.x, 2);
    }

    [Fact]
    public void TheAimStopsAtNinetyDegreesEitherSideAndFifteenUpOrDown()
    {
        Load("level_1_1");
        var aim = Find("podstava").transform;
        // Four drags of 780 pixels left, at 24.4 degrees each, go past 90, and 580 pixels down,
        // about 24 degrees, go past 15; the expected 270 and 345 are the clamped values of -90 and
        // -15.
        for (int i = 0; i < 4; i++) Drag(790, 300, -780, 0);
        Drag(400, 10, 0, 580);
        Assert.Equal(new Vector3(345, 270, 0).ToString(), aim.localEulerAngles.ToString());
        // Eight drags right cover 195 degrees from -90, and two 580-pixel drags up cover about 48
        // from -15; both stop at the limits of 90 and 15.
        for (int i = 0; i < 8; i++) Drag(10, 300, 780, 0);
        Drag(400, 590, 0, -580);
        Drag(400, 590, 0, -580);
        Assert.Equal(new Vector3(15, 90, 0).ToString(), aim.localEulerAngles.ToString());
    }

    [Fact]
    public void ABlockHitTooSoftlySoundsButKeepsItsHealth()
    {
        Load("level_1_1");
        // The post on the left, hit at the top of the steepest arc of the least power.
        Turn(-22);
        // Together, -22 and -18 turn the catapult 40 degrees, and the drag down sets the pitch to
        // its -15 limit.
        Turn(-18);
        Drag(400, 10, 0, 580);
        Fire(1);
        Engine.Wait(3);
        Assert.Contains(log, l => l.StartsWith("sound: impact"));
        // The material still carries the block's own name, so the soft hit did not crack it.
        Assert.Equal("nearBlock", Find("nearBlock").renderer.material.name);
        Engine.Wait(5);
        Assert.True(Find("nearBlock").renderer.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("levelScore"));
    }

    // Job 17, lost: the last shot settled, the fail menu credits a tenth of the score, a quarter on a replay, and its exit leads to the main menu.
    [Theory]
    [InlineData(0, 200)]
    [InlineData(1, 500)]
    public void AfterTheLastShotSettlesTheFailMenuOpensCreditingPartOfTheScore(int highScore, int credited)
    {
        // With a stored high score of 0, a tenth of the 2000 scored is credited, 200; a high score
        // of 1 already counts as a replay and credits a quarter, 500.
        PlayerPrefs.SetInt("level_1_1__highScore", highScore);
        Load("level_1_1");
        Turn(-15);
        for (int shot = 0; shot < 3; shot++)
        {
            // Only the first pull is 25 pixels, and the score shown stays 2000 through the two
            // 1-pixel shots.
            Fire(shot == 0 ? 25 : 1);
            Engine.Wait(shot < 2 ? 5 : 2);
        }
        // Two seconds after the last shot the fail menu is still closed; it opens within three
        // more seconds.
        Assert.False(Find("endGameMenuBackground").activeSelf);
        Engine.Wait(3);
        Assert.True(Find("headerFailed").activeSelf);
        Assert.False(Find("headerComplete").activeSelf || Find("next").activeSelf);
        Assert.Contains("sound: fail (volume 1)", log);
        Engine.Wait(2.5f);
        Assert.Equal(("2000", credited), (Get<TextMesh>("scoreValue").text, PlayerPrefs.GetInt("cumulativeScore")));
        Assert.Equal(0, PlayerPrefs.GetInt("level_1_2_playable"));
        Engine.Click(Find("exit"));
        Engine.Wait(0.6f);
        // Skip(1) drops the first scene entry, the one from Load, leaving the loading screen and
        // then the main menu.
        Assert.Equal(new[] { "scene: loadingscreen", "scene: mainMenu" }, log.Where(l => l.StartsWith("scene: ")).Skip(1));
    }

    [Fact]
    public void ReflectionsAndFracturingChangedInALevelShowTheRestartWindowWhichAClickOrFiveSecondsHide()
    {
        Load("level_1_1");
        Engine.Click(Find("menuButton"));
        Engine.Step();
        Engine.Click(Find("options"));
        Engine.Wait(1.1f);
        // Toggling fracturing off shows the restart window and stores 0 at once.
        Engine.Click(Find("fracturingAnchor"));
        Assert.True(Find("restartNeeded").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("fracturing"));
        Engine.Click(Find("restartNeeded"));
        // A click on the window hides it, and toggling demageAnchor does not bring it back.
        Engine.Click(Find("demageAnchor"));
        Assert.False(Find("restartNeeded").activeSelf);
        Engine.Click(Find("reflectionsAnchor"));
        Assert.True(Find("restartNeeded").activeSelf);
        // Once reflections brings the window up again, 5.1 s hide it with no click.
        Engine.Wait(5.1f);
        Assert.False(Find("restartNeeded").activeSelf);
    }

    [Fact]
    public void ABonusShotWithNoCreditsOpensTheShopInstead()
    {
        // With no credits, choosing the bomb opens the shop tab instead of buying.
        Load("level_1_1", credits: 0);
        Engine.Click(Find("magicButton"));
        Engine.Step();
        Engine.Click(Find("bombButton(Clone)"));
        Engine.Wait(0.7f);
        Assert.True(Find("shopTab").activeSelf && Find("menuOpacity").activeSelf && Find("indicatorCoin").activeSelf);
        Assert.False(Find("opacity").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("credits"));
        // Credits stay at 0, and the queue keeps its three shots.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("shotIcon").Length);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TheBombExplodesFiveSecondsInIntoFragmentsAndShakesTheCamera()
    {
        Load("level_2_1");
        // The camera's place 4 s in serves as the still reference.
        Fire(1);
        Engine.Wait(4);
        var camera = Find("mainCamera").transform;
        var still = camera.position;
        while (!log.Any(l => l.StartsWith("sound: bombExplosion"))) Engine.Step();
        // The loop above steps until the explosion sound is logged, then one more step follows,
        // and the camera must have moved between 0.001 and 1 unit.
        Engine.Step();
        Assert.InRange(Vector3.Distance(still, camera.position), 0.001f, 1);
        var fragments = ((MeshFilter[])Object.FindObjectsOfType(typeof(MeshFilter))).Where(f => f.name.StartsWith("Triangle")).ToList();
        // Exactly 12 Triangle fragments exist.
        Assert.Equal(12, fragments.Count);
        // Each fragment starts where its triangle sat in the bomb.
        Assert.All(fragments, f => Assert.Equal(Quaternion.identity, f.transform.rotation));
        Assert.DoesNotContain(log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
    }

    [Fact]
    public void AShotThatEndsAfterTheLastEnemyIsGoneReloadsTheCatapultOnce()
    {
        Load("level_1_1");
        Fire(1);
        // Destroying the enemy right after firing makes the shot end with no enemy left.
        Object.Destroy(Find("enemy"));
        Engine.Wait(8);
        Assert.False(Engine.Find("stone(Clone)"));
        // The stone is gone, and from the fire sound onward the log holds exactly one reload
        // sound.
        Assert.Single(log.SkipWhile(l => !l.StartsWith("sound: fire")), "sound: reload (volume 1)");
    }
}
