// The tutorial scenes and the rewards panel, built by the example host. A tutorial is a level with
// its steps over it: each step (tag tutorial) is a full-screen GUI overlay with its finger, arrows
// and texts, which a click replaces by the next. While a step shows, the catapult ignores the
// pointer and the shot icons and cursor hide; the fire icon and menu button wait inactive and the
// eye button disabled until the last step brings them back. tutorial_1_1 teaches aiming and
// firing, tutorial_1_2 the magic shot.
using UnityEngine;

public static class Tutorial
{
    public static void Build(string sceneName)
    {
        var l = Level.Build(sceneName);
        l.fireIcon.SetActive(false);
        l.menuButton.SetActive(false);
        l.eyeButton.guiTexture.enabled = false;
        var welcome = Parts.Add<tutorialWelcome>(Step("tutorialWelcome", "Welcome!", "Tap to begin"));
        welcome.magicButton = l.magicButton;
        if (sceneName == "tutorial_1_2")
        {
            var magic = Step("tutorialMagic", "Magic shots", "The magic button sells a special shot for a coin");
            Parts.Add<tutorialMagicShotScript>(Parts.Gui("magicShot", magic, 0.5f, 0.5f, default).gameObject);
            Icon("tutorialFinger", magic, 0.1f, 0.22f);
            var m = Parts.Add<tutorialMagicScript>(magic);
            (m.eyeIcon, m.menuButton, m.fireIcon, m.magicButton) = (l.eyeButton, l.menuButton, l.fireIcon, l.magicButton);
            welcome.nextTutorial = magic;
            return;
        }
        var move = Step("tutorialMove", "Aim", "Drag anywhere to turn the catapult");
        Icon("tutorialFinger", move, 0.5f, 0.4f);
        Icon("tutorialMoveArrows", move, 0.5f, 0.55f);
        var shoot = Step("tutorialShoot", "Shoot", "Pull the shot in the corner down, then let go");
        Icon("tutorialFinger", shoot, 0.9f, 0.75f);
        var last = Step("tutorialLast", "Break the enemy", "Tap to play");
        welcome.nextTutorial = move;
        Parts.Add<tutorialMoveScript>(move).nextTutorial = shoot;
        Parts.Add<tutorialShootScript>(shoot).nextTutorial = last;
        var t = Parts.Add<tutorialLast>(last);
        (t.eyeIcon, t.menuButton, t.fireIcon, t.magicButton) = (l.eyeButton, l.menuButton, l.fireIcon, l.magicButton);
    }

    /// <summary>A step: the overlay, inactive unless it is the welcome, with its heading and line.</summary>
    static GameObject Step(string name, string text, string small)
    {
        var go = Parts.Gui(name, null, 0, 0, new Rect(0, 0, 800, 600), "tutorial").gameObject;
        Parts.Add<tutorialTextScript>(Parts.GuiText("text", go, 0.5f, 0.7f, text).gameObject);
        Parts.Add<tutorialTextScript>(Parts.GuiText("textSmall", go, 0.5f, 0.6f, small).gameObject);
        go.SetActive(name == "tutorialWelcome");
        return go;
    }

    static void Icon(string name, GameObject step, float x, float y) => Parts.Add<tutorialIconScript>(Parts.Gui(name, step, x, y, default).gameObject);

    /// <summary>
    /// level_1_2, the last level before level_2_1, with the rewards and rating panel in its end
    /// menu. The panel comes with the "Level complete" header, which shows only when the level is
    /// won: two credits on the menu's coin, then the question, answered by yes, no or play.
    /// </summary>
    public static void RatedLevel()
    {
        var l = Level.Build("level_1_2");
        var rewards = Parts.Obj("rewards", l.headerComplete, new Vector3(0, -0.25f, -0.05f));
        var rating = Parts.Obj("rating", rewards);
        Parts.Text(Parts.Obj("question", rating, new Vector3(0, 0.06f, 0)), "Do you like the game?");
        var thankYou = Parts.Obj("thankYou", rewards);
        Parts.Text(thankYou, "Thank you!");
        var crying = Parts.Obj("crying", rewards);
        Parts.Show(crying, Parts.Mat("cryingFace"));
        float x = -0.2f;
        foreach (var name in new[] { "yes", "no", "play" })
        {
            var r = Parts.Add<rateScript>(Parts.Block(name, rating, new Vector3(x += 0.1f, 0, 0), new Vector3(0.08f, 0.04f, 0.01f)));
            (r.rateAnchor, r.thankyouAnchor, r.cryAnchor) = (rating, thankYou, crying);
        }
        foreach (var go in new[] { rating, thankYou, crying }) go.SetActive(false);
        var bonus = Parts.Add<addBonusCoinsScript>(rewards);
        (bonus.coin, bonus.rating) = (l.endGameCoin, rating);
    }
}
