using UnityEngine;
using Xunit;

public class LoadingScreenTests : GameTest
{
    [Fact]
    public void SetLevelToLoadLoadsTheSceneHalfASecondLaterAndTheLoadingObjectGoes()
    {
        Engine.LoadScene("mainMenu");
        Engine.Step();
        Find("loading").SendMessage("setLevelToLoad", "loadingscreen");
        Engine.Wait(0.4f);
        Assert.Equal("mainMenu", Application.loadedLevelName);
        Engine.Wait(0.2f);
        Assert.Equal("loadingscreen", Application.loadedLevelName);
        Assert.Null(GameObject.FindGameObjectWithTag("loading"));
    }
}
