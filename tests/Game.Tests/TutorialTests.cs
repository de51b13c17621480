// The tutorial (job 20) and the rewards and rating panel (job 22), and the rules they rest on: the
// catapult ignoring the pointer while a step shows, a "no" vote or "play" leading to level_2_1.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    static void Load(string scene)
    {
        foreach (var key in new[] { "sound", "level" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("credits", 5);
        Engine.LoadScene(scene);
        Engine.Wait(1.1f);
    }

    /// <summary>Runs frames until done, for up to 10 s of real time (a vote goes over the network).</summary>
    static void Until(Func<bool> done)
    {
        for (var start = DateTime.Now; !done() && DateTime.Now - start < TimeSpan.FromSeconds(10); Thread.Sleep(2)) Engine.Step();
    }

    static string Coins => Find("endGameCoin").GetComponent<endGameCoinScript>().text1.text;
    static string[] Steps() => GameObject.FindGameObjectsWithTag("tutorial").Select(g => g.name).ToArray();

    // Job 20: each click shows the next step; the last (or the magic step) brings the controls back.
    [Fact]
    public void EachClickShowsTheNextStepWithTheControlsHiddenAndTheLastBringsThemBack()
    {
        foreach (var (scene, steps) in new[] { ("tutorial_1_1", new[] { "tutorialWelcome", "tutorialMove", "tutorialShoot", "tutorialLast" }),
            ("tutorial_1_2", new[] { "tutorialWelcome", "tutorialMagic" }) })
        {
            Load(scene);
            var icons = GameObject.FindGameObjectsWithTag("shotIcon");
            Assert.Equal(3, icons.Length);
            foreach (var step in steps)
            {
                Assert.Equal(new[] { step }, Steps());
                Assert.Equal(step == "tutorialMagic", Find("magicButton").activeSelf);
                Assert.False(Find("iconCursor").renderer.enabled || Find("fireIcon").activeSelf || Find("menuButton").activeSelf || Find("eyeButton").guiTexture.enabled);
                Assert.All(icons, i => Assert.False(i.renderer.enabled));
                Engine.Click(Find(step));
                Engine.Wait(0.5f);
            }
            Assert.Empty(Steps());
            Assert.True(Find("iconCursor").renderer.enabled && Find("fireIcon").activeSelf && Find("menuButton").activeSelf && Find("eyeButton").guiTexture.enabled);
            Assert.All(icons, i => Assert.True(i.renderer.enabled));
        }
        var finger = Find("tutorialMagic/tutorialFinger").guiTexture.pixelInset;
        Assert.Equal(new[] { -60f, -60, 120, 120 }, new[] { finger.x, finger.y, finger.width, finger.height }.Select(v => MathF.Round(v)));
        Assert.Equal((80, 40), (Find("tutorialMagic/text").guiText.fontSize, Find("tutorialMagic/textSmall").guiText.fontSize));
        Assert.Equal(540, Find("magicShot").guiTexture.pixelInset.height, 3);
        Assert.Equal(6, log.Count(l => l == "sound: click (volume 1)"));
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    [Fact]
    public void WhileAStepShowsADragDoesNotTurnTheCatapultNorAPullOnTheFireIconFire()
    {
        Load("tutorial_1_1");
        // Each press lands on the step's overlay too, which moves the tutorial on a step.
        Drag(400, 300, 80, 40);
        Drag(780, 580, 0, -200);
        Engine.Wait(1);
        Assert.Equal(new[] { "tutorialShoot" }, Steps());
        Assert.Equal(Vector3.zero, Find("podstava").transform.localEulerAngles);
        Assert.DoesNotContain("sound: fire (volume 1)", log);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("shotIcon").Length);
    }

    /// <summary>Runs the test with the rating server stand-in reached through http_proxy, restored after.</summary>
    static void WithServer(Action<RatingServer> test)
    {
        string proxy = Environment.GetEnvironmentVariable("http_proxy");
        using var server = RatingServer.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
        try { test(server); }
        finally { Environment.SetEnvironmentVariable("http_proxy", proxy); }
    }

    /// <summary>Wins level_1_2 with its first shot, the chain at 7% power on the enemy, until the rewards start.</summary>
    static void Win()
    {
        Load("level_1_2");
        Drag(740, 540, 0, -25);
        for (int i = 0; i < 1000 && !Find("rewards").activeInHierarchy; i++) Engine.Step();
        Engine.Step();
    }

    // Job 22: two credits, then the question; yes is counted, opens the store page and thanks.
    [Fact]
    public void TheWonEndMenuGrantsTwoCreditsThenAsksAndAYesIsCountedOpensTheStoreAndThanks() => WithServer(server =>
    {
        Win();
        Assert.True(Find("next").activeSelf);
        Engine.Wait(2.48f);
        Assert.Equal(5, PlayerPrefs.GetInt("credits"));
        Engine.Wait(0.02f);
        Assert.Equal((6, "6"), (PlayerPrefs.GetInt("credits"), Coins));
        Engine.Wait(0.98f);
        Assert.False(Find("rating").activeSelf);
        Engine.Wait(0.02f);
        Assert.Equal((7, "7"), (PlayerPrefs.GetInt("credits"), Coins));
        Assert.Equal(2, log.Count(l => l == "sound: coinAdd (volume 1)"));
        Assert.True(Find("rating").activeSelf);
        Engine.Click(Find("yes"));
        Until(() => log.Any(l => l.StartsWith("open URL: ")));
        Assert.Equal((1, 0), (server.Yes, server.No));
        Assert.Contains("Response: yes 1, no 0", log);
        Assert.False(Find("thankYou").activeSelf);
        Engine.Wait(1);
        Assert.True(Find("thankYou").activeSelf);
        Assert.False(Find("rating").activeSelf || Find("crying").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("rated"));
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    });

    [Fact]
    public void ANoShowsTheCryingFaceIsCountedAndLoadsLevel2_1AsPlayDoesWithoutAVote() => WithServer(server =>
    {
        foreach (var answer in new[] { "no", "play" })
        {
            PlayerPrefs.SetInt("rated", 0);
            Win();
            Engine.Wait(3.5f);
            Engine.Click(Find(answer));
            Assert.Equal(answer == "no", Find("crying").activeSelf);
            Until(() => Application.loadedLevelName == "level_2_1");
            Assert.Equal(new[] { "scene: level_1_2", "scene: loadingscreen", "scene: level_2_1" }, log.Where(l => l.StartsWith("scene: ")).TakeLast(3));
            Assert.Equal((0, 1), (server.Yes, server.No));
            Assert.Equal(1, PlayerPrefs.GetInt("rated"));
        }
        Assert.DoesNotContain(log, l => l.StartsWith("open URL: "));
    });
}
