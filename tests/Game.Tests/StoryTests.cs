// The story scenes' jobs: the credits (8), the intro (10), the outros (21), the screenshot tool (23),
// and the rules they rest on: the skip button, the premium outro's tougher enemy.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every story scene is driven frame by frame through Engine, and checked against the shared log of
/// loaded scenes, sounds, screenshots and exceptions, plus PlayerPrefs and the state of named
/// objects.
/// </summary>
public class StoryTests : GameTest
{
    /// <summary>
    /// Distinct captions in the order Until saw them. The list is kept across Until calls within a
    /// test, so one assertion can check a whole scene's text.
    /// </summary>
    readonly List<string> captions = new List<string>();

    /// <summary>The scenes loaded, in order.</summary>
    string[] Loads() => log.Where(l => l.StartsWith("scene: ")).ToArray();

    /// <summary>Runs frames until the scene's caption reads text or another scene loads, noting each new caption.</summary>
    void Until(string text)
    {
        string scene = Application.loadedLevelName;
        var caption = Find("text").guiText;
        // Stops after 5000 frames, when another scene loads, or once the last noted caption equals
        // text. If text is already the last caption, no frame runs.
        for (int i = 0; i < 5000 && Application.loadedLevelName == scene && captions.LastOrDefault() != text; i++)
        {
            Engine.Step();
            // A caption is noted only when it differs from the previous one and the scene is
            // unchanged. At the start LastOrDefault is null, so the caption's initial "" is noted
            // as the first entry.
            if (Application.loadedLevelName == scene && caption.text != captions.LastOrDefault()) captions.Add(caption.text);
        }
    }

    [Fact]
    public void IntroTellsItsStoryBuildsTheWeaponThenUnlocksAndLoadsTheTutorial()
    {
        Engine.LoadScene("intro");
        // Eight parts: the onager's four, then the four of catapult(Clone). Take(4) below
        // therefore picks the onager's.
        var parts = new[] { "onager", "catapult(Clone)" }.SelectMany(p => new[] { "base", "wheels", "arm", "bucket" }.Select(n => Find(p + "/" + n))).ToList();
        Until("First in our history...");
        Engine.Wait(0.5f);
        // Half a second after "First in our history...", only the onager's base and wheels render;
        // its arm and bucket do not yet.
        Assert.Equal(new[] { true, true, false, false }, parts.Take(4).Select(p => p.renderer.enabled));
        Until("Your weapon...");
        // The intro's timing is pinned: the last caption arrives about 63.2 s into the run.
        Assert.InRange(Time.time, 63.1f, 63.3f);
        Assert.Equal(new[] { "", "Our peaceful world...", "Cubeworld!", "We live here in harmony.", "We wage no wars.", "We build.",
            "Cubes are just perfect for building...", "They fit perfectly to each other!", "Suddenly something happened.", "Something bad.",
            "Alien Cones invaded our world.", "They do not belong here.", "Nothing can be built on them.", "We must get rid of them.",
            "First in our history...", "...we constructed a weapon!", "The only weapon in our world.", "The weapon, that will save us.", "Your weapon..." }, captions);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("enemy").Count(e => e.renderer.enabled));
        Assert.All(parts, p => Assert.True(p.renderer.enabled));
        Assert.InRange(Find("onager/arm").particleSystem.emitted, 10, 19);
        Assert.True(Find("fallingBlock").activeSelf);
        Engine.Wait(4.1f);
        var header = Find("headerCenter").guiText;
        Assert.True(header.enabled);
        Assert.Equal(("Onager", 80), (header.text, header.fontSize));
        // The tutorial is still locked 4.1 s after the last caption, and unlocked by 12.7 s, when
        // the loading screen has already led to it.
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial_1_1_playable"));
        Engine.Wait(8.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_1_1_playable"));
        Assert.Equal(new[] { "scene: intro", "scene: loadingscreen", "scene: tutorial_1_1" }, Loads());
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void CreditsRiseThenLeadBackToTheMainMenu()
    {
        Engine.LoadScene("credits");
        var anchor = Find("creditsAnchor").transform;
        Engine.Wait(10);
        // The precision argument rounds both values to one decimal, so y must lie near 1 after ten
        // seconds.
        Assert.Equal(1, anchor.position.y, 1);
        Assert.Equal((80, 40), (Find("header").guiText.fontSize, Find("thankYou").guiText.fontSize));
        Engine.Wait(27);
        Assert.True(anchor.position.y > 3.25f);
        Assert.Equal(new[] { "scene: credits" }, Loads());
        Engine.Wait(1.2f);
        Assert.Equal(new[] { "scene: credits", "scene: loadingscreen", "scene: mainMenu" }, Loads());
    }

    [Fact]
    public void OutrosUnlockTheNextChapterBreakTheLastEnemyAndLoadTheChapterOrRollTheCredits()
    {
        // The settings the main menu's first run stores.
        foreach (var key in new[] { "showDemage", "sound", "music", "fracturing", "reflections", "quality" }) PlayerPrefs.SetInt(key, 1);
        Engine.LoadScene("free_outro");
        // A single frame is enough for the outro to store the next chapter as playable.
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("level_101_1_playable"));
        var (enemy, mirror) = (Find("outroEnemy"), Find("mirror"));
        // y is rounded to two places because the float position will not match a literal exactly.
        Assert.Equal((8, -220.14f), (mirror.layer, (float)Math.Round(mirror.transform.position.y, 2)));
        Until("Enemy is destroyed.");
        Assert.False(enemy.renderer.enabled || mirror.renderer.enabled);
        Assert.Contains(log, l => l.StartsWith("sound: enemyDestroy"));
        Until("Wait!");
        Assert.True(Find("cylinder").activeSelf && Find("wall").activeSelf);
        Until("To arms!");
        Engine.Wait(4.1f);
        Assert.False(Find("outroCamera").animation.isPlaying || Find("wall").activeSelf);
        // "end" is never a caption, so this runs until the scene changes or 5000 frames pass. The
        // final "" is the last caption noted before that.
        Until("end");
        Engine.Wait(0.6f);
        Assert.Equal(new[] { "Is this madness over?", "Finally!", "Enemy is destroyed.", "Thank you hero!", "Wait!", "What is this abomination?",
            "A cylinder?", "We sense something bad...", "Something deep underground.", "To arms!", "" }, captions);
        Assert.Equal(new[] { "scene: free_outro", "scene: loadingscreen", "scene: level_101_1" }, Loads());

        Engine.LoadScene("premium_outro");
        var credits = Find("creditsAnchor").transform;
        Engine.Wait(20);
        Assert.Equal(2, credits.position.y, 1);
        Engine.Wait(18.2f);
        // The log still holds the free outro's three loads, so Skip(3) leaves only the premium
        // outro's.
        Assert.Equal(new[] { "scene: premium_outro", "scene: loadingscreen", "scene: mainMenu" }, Loads().Skip(3));
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error: SendMessage"));
    }

    [Fact]
    public void SkipGoesWhereEachSceneSendsIt()
    {
        foreach (var (scene, next) in new[] { ("intro", "tutorial_1_1"), ("free_outro", "level_101_1"), ("credits", "mainMenu") })
        {
            Engine.LoadScene(scene);
            Engine.Step();
            Engine.Click(Find("skip"));
            Engine.Wait(0.6f);
            // The log keeps growing across loop passes, so only the last three loads belong to
            // this scene.
            Assert.Equal(new[] { "scene: " + scene, "scene: loadingscreen", "scene: " + next }, Loads().TakeLast(3));
            if (scene == "intro") Assert.Equal(1, PlayerPrefs.GetInt("tutorial_1_1_playable"));
        }
    }

    [Fact]
    public void OutroEnemyBreaksOnTheFirstHardHitButInThePremiumOutroOnTheFifth()
    {
        foreach (var (scene, hits) in new[] { ("free_outro", 1), ("premium_outro", 5) })
        {
            Engine.LoadScene(scene);
            Engine.Step();
            var enemy = Find("outroEnemy");
            // A slow block comes first; the first pass of the loop checks that this soft hit
            // breaks neither enemy.
            Drop(enemy, 5);
            for (int i = 0; i < hits; i++)
            {
                // The enemy must still show before every hard hit. In the premium outro it
                // therefore survives four hard hits and breaks on the fifth.
                Assert.True(enemy.renderer.enabled);
                Drop(enemy, 20);
            }
            Assert.False(enemy.renderer.enabled);
        }
    }

    /// <summary>A block falling on the object at that speed.</summary>
    static void Drop(GameObject target, float speed)
    {
        // A unit stone block placed 1.6 units above the target's position, with no parent.
        var block = Parts.Block("stone", null, target.transform.position + Vector3.up * 1.6f, Vector3.one);
        block.AddComponent<Rigidbody>().velocity = -Vector3.up * speed;
        // Two frames let the block reach the target and the collision take effect.
        Engine.Step(2);
    }

    [Fact]
    public void ScreenshotCameraCapturesFourSidesTurningBetweenThemThenGoes()
    {
        // Screenshots are written relative to the current directory, so the test works in a fresh
        // temporary one.
        string dir = Directory.CreateTempSubdirectory().FullName, before = Directory.GetCurrentDirectory();
        try
        {
            Directory.SetCurrentDirectory(dir);
            Engine.LoadScene("screenshots");
            var camera = Find("screenshotCamera");
            // Starting at 30° shows that the tool sets each angle itself rather than adding to the
            // current one.
            camera.transform.localEulerAngles = new Vector3(0, 30, 0);
            var turns = new List<double>();
            for (int i = 0; i < 4; i++)
            {
                // The first reading comes right after loading, then one per second, matching the
                // tool's turns.
                Engine.Wait(i == 0 ? 0.02f : 1);
                turns.Add(Math.Round(camera.transform.localEulerAngles.y));
            }
            Assert.Equal(new double[] { 0, 90, 180, 270 }, turns);
            var sides = new[] { "front", "right", "back", "left" };
            Assert.Equal(sides.Select(s => $"screenshot: {s}.png 800x600"), log.Where(l => l.StartsWith("screenshot")));
            Assert.All(sides, s => Assert.True(Blank(s + ".png")));
            Engine.Wait(1);
            // One second after the fourth capture, the camera object no longer exists.
            Assert.Null(Engine.Find("screenshotCamera"));
        }
        finally
        {
            // The directory is restored before deletion, so later tests do not run inside a
            // removed folder.
            Directory.SetCurrentDirectory(before);
            Directory.Delete(dir, true);
        }
    }

    /// <summary>A PNG of 800x600 black pixels: its first chunk after the header holds the zlib'd rows.</summary>
    static bool Blank(string file)
    {
        var png = File.ReadAllBytes(file);
        // A PNG opens with an 8-byte signature and a 25-byte IHDR chunk. The next chunk's
        // big-endian length therefore sits at bytes 33–36.
        int length = png[33] << 24 | png[34] << 16 | png[35] << 8 | png[36];
        var pixels = new MemoryStream();
        // The data starts at 41, after the 4-byte length and 4-byte type.
        using (var z = new ZLibStream(new MemoryStream(png, 41, length), CompressionMode.Decompress)) z.CopyTo(pixels);
        // 600 rows, each with one filter byte plus 800 × 3 RGB bytes, gives 1,441,200 bytes. All
        // must be zero: filter type none and black pixels.
        return png.Take(4).SequenceEqual(new byte[] { 137, 80, 78, 71 }) && pixels.Length == 600 * (800 * 3 + 1) && pixels.ToArray().All(b => b == 0);
    }
}
