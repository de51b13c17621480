using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>Starts the level with the settings the main menu's first run stores.</summary>
    static void Load(string scene, int credits = 5)
    {
        foreach (var key in new[] { "sound", "music", "reflections", "showDemage", "fracturing", "quality", "level" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("credits", credits);
        Engine.LoadScene(scene);
        Engine.Wait(1.1f);
    }

    /// <summary>A press at (x, y), dragged by (dx, dy) pixels in the next frame and let go.</summary>
    static void Drag(float x, float y, float dx, float dy)
    {
        Engine.Mouse(x, y, true);
        Engine.Step();
        Engine.Mouse(x + dx, y + dy, true);
        Engine.Step();
        Engine.Mouse(x + dx, y + dy, false);
        Engine.Step();
    }

    /// <summary>Pulls the fire icon down: 200 pixels give half power (7000).</summary>
    static void Fire(float pull = 200) => Drag(740, 540, 0, -pull);

    /// <summary>Turns the catapult by dragging off the fire icon: 32 pixels a degree.</summary>
    static void Turn(float degrees) => Drag(degrees > 0 ? 100 : 700, 300, degrees * 32, 0);

    static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();

    // Job 11: aim and fire.
    [Fact]
    public void ADragTurnsTheCatapultAndAPullOnTheFireIconFiresTheStoneWithTheAimsAnglesAndForce()
    {
        Load("level_1_1");
        Drag(400, 300, 80, 40);
        Assert.Equal(new Vector3(358.33f, 2.5f, 0).ToString(), Find("podstava").transform.localEulerAngles.ToString());
        Engine.Mouse(740, 540, true);
        Engine.Step();
        Engine.Mouse(740, 340, true);
        Engine.Step(3);
        Assert.Equal("50%", Get<TextMesh>("powerText").text);
        Assert.True(Find("trailForecast").activeSelf && Find("impactIcon").activeSelf);
        Assert.Equal(Find("playerFire").transform.position, Get<LineRenderer>("trailForecast").positions[0]);
        Assert.Contains("sound: aim (volume 1)", log);
        Engine.Mouse(740, 340, false);
        Engine.Wait(0.3f);
        var v = Find("stone(Clone)").rigidbody.velocity;
        Assert.Equal(2.5, System.Math.Atan2(v.x, v.z) * Mathf.Rad2Deg, 2);
        Assert.Equal(14 * Mathf.Cos(46.67f * Mathf.Deg2Rad), new Vector3(v.x, 0, v.z).magnitude, 2);
        Assert.Null(Find("stone(Clone)").transform.parent);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("shotIcon").Length);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    // Job 12: the shot queue.
    [Fact]
    public void EachQueuedShotHasAnIconTheFirstIsArmedAndAFiredShotsIconDropsAsTheQueueTurns()
    {
        Load("level_1_1");
        var icons = GameObject.FindGameObjectsWithTag("shotIcon");
        Assert.Equal(3, icons.Length);
        Assert.All(icons, i => Assert.Equal(Find("nextShotAnchor").transform, i.transform.parent));
        Assert.True(Find("iconCursor").renderer.enabled && Find("stoneDummy").activeInHierarchy && Find("magicButton").activeSelf);
        Fire();
        Engine.Wait(0.5f);
        Assert.Equal("trashIcon", icons[0].tag);
        Assert.NotNull(icons[0].rigidbody);
        Engine.Wait(3);
        Assert.Equal(340, Find("nextShotAnchor").transform.localEulerAngles.z, 1);
        Assert.False(icons[0]);
        // The enemy is down, the level won: nothing more is armed.
        Engine.Wait(2);
        Assert.False(Find("stoneDummy").activeSelf);
        Assert.Single(log, "sound: reload (volume 1)");
    }

    // Job 13: the special shots.
    [Fact]
    public void TheChainsLinksCarryThePacksMotionAndTheBurstsSevenPelletsGoWithTheirPack()
    {
        Load("level_1_2");
        Fire(100);
        Engine.Wait(0.4f);
        var links = Find("chain(Clone)").transform.Cast<Transform>().Select(t => t.rigidbody.velocity).ToList();
        Assert.Equal(7, links.Count);
        Assert.All(links, v => Assert.Equal(links[0], v));
        Assert.True(links[0].magnitude > 5);
        Assert.Null(Engine.Find("chainPack(Clone)"));
        Assert.Equal(Find("chain(Clone)/Chain7").transform, Get<SmoothFollow>("mainCamera").target);
        Engine.Wait(5);
        Assert.Null(Engine.Find("chain(Clone)"));
        Fire(100);
        Engine.Wait(0.5f);
        Assert.Equal(7, Object.FindObjectsOfType(typeof(burstPelletScript)).Length);
        Assert.Equal(Find("centreCursor(Clone)").transform, Get<SmoothFollow>("mainCamera").target);
        Engine.Wait(3);
        Assert.Empty(Object.FindObjectsOfType(typeof(burstPelletScript)));
        Assert.Null(Engine.Find("burstPack(Clone)"));
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    // Job 14: the level camera.
    [Fact]
    public void TheCameraFollowsTheShotLooksAtItNearTheGroundAndTheReloadAndEyeButtonsTakeItBack()
    {
        Load("level_1_1");
        var camera = Find("mainCamera");
        var home = camera.transform.position;
        Fire(100);
        Engine.Wait(0.5f);
        Assert.True(camera.GetComponent<SmoothFollow>().enabled);
        Assert.Equal(Find("stone(Clone)").transform, camera.GetComponent<SmoothFollow>().target);
        Assert.NotEqual(home, camera.transform.position);
        Engine.Wait(0.8f);
        Assert.True(camera.GetComponent<SmoothLookAt>().enabled && !camera.GetComponent<SmoothFollow>().enabled);
        Assert.True(Find("reloadButton").guiTexture.enabled);
        Engine.Click(Find("reloadButton"));
        Engine.Step();
        Assert.Equal(home, camera.transform.position);
        Assert.False(Find("reloadButton").guiTexture.enabled || camera.GetComponent<SmoothLookAt>().enabled);
        Engine.Wait(1);
        Assert.True(Find("fireIcon").guiTexture.enabled);
        Engine.Click(Find("eyeButton"));
        Engine.Step(2);
        Assert.True(Find("observingCamera").activeSelf);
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
        Assert.Equal((8f, 2000), (block.rigidbody.mass, block.GetComponent<commonBlockScript>().score));
        Assert.Contains((MeshRenderer[])Object.FindObjectsOfType(typeof(MeshRenderer)), r => r.name == "mirror" && Vector3.Distance(r.transform.position, new Vector3(-5.4f, -1, 20)) < 0.01f);
        Turn(-15);
        Fire();
        Engine.Wait(2.3f);
        Assert.Equal("woodBlockCracked", block.renderer.material.name);
        Assert.False(block.renderer.enabled);
        Assert.Equal(2000, PlayerPrefs.GetInt("levelScore"));
        Assert.Contains(log, l => l.StartsWith("sound: woodBreak"));
        var text = ((damageScript)Object.FindObjectsOfType(typeof(damageScript)).Single()).gameObject;
        Assert.Equal("2000", text.GetComponent<TextMesh>().text);
        float y = text.transform.position.y;
        Engine.Wait(0.5f);
        Assert.True(text.transform.position.y > y + 3);
        Engine.Wait(0.6f);
        Assert.False(text);
        Engine.Wait(4);
        Assert.False(block);
        Turn(23.125f);
        Turn(23.125f);
        Fire();
        Engine.Wait(2.4f);
        Assert.Equal(2400, PlayerPrefs.GetInt("levelScore"));
        Assert.False(Find("explosiveBlock").renderer.enabled);
        Assert.Equal(12, ((MeshFilter[])Object.FindObjectsOfType(typeof(MeshFilter))).Count(f => f.name.StartsWith("Triangle") && f.transform.parent == null));
        Assert.True(Find("woodBlock3").transform.position.x > 13.8f);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }
}
