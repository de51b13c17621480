// The game's scenes in the build settings, in order, each built in code by the example host.
using UnityEngine;

public static class Scenes
{
    public static void AddAll()
    {
        Engine.AddScene("mainMenu", MainMenu.Build);
        Engine.AddScene("loadingscreen", () => { });
        Engine.AddScene("intro", Story.Intro);
        Engine.AddScene("credits", Story.Credits);
        Engine.AddScene("free_outro", Story.FreeOutro);
        Engine.AddScene("premium_outro", Story.PremiumOutro);
        foreach (var name in new[] { "tutorial_1_1", "tutorial_1_2" })
            Engine.AddScene(name, () => Tutorial.Build(name));
        foreach (var name in new[] { "level_1_1", "level_1_2", "level_2_1", "level_3_10", "level_101_1", "level_103_10" })
            Engine.AddScene(name, name == "level_1_2" ? Tutorial.RatedLevel : () => Level.Build(name));
        // The main menu with one more camera, whose screenShotScript captures its four sides.
        Engine.AddScene("screenshots", () =>
        {
            MainMenu.Build();
            var camera = Parts.Obj("screenshotCamera", null, new Vector3(0, 10, -200));
            camera.AddComponent<Camera>();
            Parts.Add<screenShotScript>(camera);
        });
    }
}
