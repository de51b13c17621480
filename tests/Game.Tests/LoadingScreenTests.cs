/*
 * Sends a scene through the loading screen. The main menu is opened, the target name is handed to
 * the loading object, and then the loading scene is loaded. The loading scene must still be
 * showing at 0.4 s and must have been replaced by the target by 0.6 s. Each fact then checks what
 * survives arrival: one loading-tagged object and the music player, except for the outro target,
 * which leaves no music player.
 */
using UnityEngine;
using Xunit;

// Job 5: the loading object carries the next scene's name across the loading screen.
public class LoadingScreenTests : GameTest
{
    static void LoadThroughTheLoadingScreen(string scene)
    {
        Engine.LoadScene("mainMenu");
        Engine.Step();
        Find("loading").SendMessage("setLevelToLoad", scene);
        Application.LoadLevel("loadingscreen");
        Engine.Wait(0.4f);
        Assert.Equal("loadingscreen", Application.loadedLevelName);
        Engine.Wait(0.2f);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void SetLevelToLoadLoadsTheSceneHalfASecondLaterAndTheLoadingObjectGoes()
    {
        LoadThroughTheLoadingScreen("credits");
        Assert.Single(GameObject.FindGameObjectsWithTag("loading"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("musicPlayer"));
    }

    [Fact]
    public void TheMusicPlayerIsRemovedBeforeAnOutro()
    {
        LoadThroughTheLoadingScreen("free_outro");
        Assert.Null(GameObject.FindGameObjectWithTag("musicPlayer"));
    }
}
