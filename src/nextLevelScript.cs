/*
 * Decides where the end-of-level button leads and which end-screen objects are shown. Start sends
 * two fixed final levels to an outro scene through congratsAnchor. Every other level gets its next
 * scene name from getNextLevel, which parses the current scene name. A click plays a sound, waits
 * one frame, passes the stored name to the object tagged "loading" and then loads the
 * "loadingscreen" scene.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class nextLevelScript : MonoBehaviour
{
    private string nextLevel;

    public GameObject restartAnchor;

    public GameObject exitAnchor;

    public GameObject congratsAnchor;
    
    public virtual void Start()
    {
        // Both final levels hide this button, restart and exit, and show congratsAnchor; the outro
        // scene name and caption reach it through SendMessage.
        if (Application.loadedLevelName == "level_3_10")
        {
            nextLevel = "free_outro";
            gameObject.SetActive(false);
            restartAnchor.SetActive(false);
            congratsAnchor.SetActive(true);
            exitAnchor.SetActive(false);
            congratsAnchor.SendMessage("setOutro", nextLevel);
            congratsAnchor.SendMessage("setText", "To be continued...");
        }
        else
        {
            if (Application.loadedLevelName == "level_103_10")
            {
                nextLevel = "premium_outro";
                restartAnchor.SetActive(false);
                gameObject.SetActive(false);
                congratsAnchor.SetActive(true);
                exitAnchor.SetActive(false);
                congratsAnchor.SendMessage("setOutro", nextLevel);
                congratsAnchor.SendMessage("setText", "Congratulations!");
            }
            else
            {
                // A null result means no loadable scene follows, so this button is swapped for the
                // restart and exit buttons.
                nextLevel = getNextLevel();
                if (nextLevel == null)
                {
                    gameObject.SetActive(false);
                    restartAnchor.SetActive(true);
                    exitAnchor.SetActive(true);
                }
            }
        }
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
        // Waits one frame after the click sound before handing over the scene name and switching
        // scenes.
        yield return null;

        GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", nextLevel);
        Application.LoadLevel("loadingscreen");
    }

    public virtual string getNextLevel()
    {
        // Scene names are parsed as player_chapter_level: "level_2_5" gives playerName "level",
        // nameWithoutPlayer "2_5", chapter 2, level 5 and candidate "level_2_6".
        string nameWithoutPlayer = Application.loadedLevelName.Substring(Application.loadedLevelName.IndexOf("_") + 1);
        string playerName = Application.loadedLevelName.Substring(0, Application.loadedLevelName.IndexOf("_"));
        int currentChapter = UnityBuiltins.parseInt(nameWithoutPlayer.Substring(0, nameWithoutPlayer.IndexOf("_")));
        int currentLevel = UnityBuiltins.parseInt(nameWithoutPlayer.Substring(nameWithoutPlayer.IndexOf("_") + 1));
        string nextLevel = playerName + "_" + currentChapter + "_" + (currentLevel + 1);
        
        // Fallback order: the next level in the chapter, then level 1 of the next chapter (here
        // "level_3_1"), then the special cases below.
        if (!Application.CanStreamedLevelBeLoaded(nextLevel))
        {
            nextLevel = playerName + "_" + (currentChapter + 1) + "_1";

            if (!Application.CanStreamedLevelBeLoaded(nextLevel))
            {
                if (playerName == "tutorial")
                {
                    nextLevel = "level_1_1";
                }
                else
                {
                    // Running out of chapters outside the tutorial stores freeGameCompleted. With
                    // premium set and chapter at most 100, play jumps to chapter 101 level 1;
                    // otherwise nextLevel keeps the unloadable next-chapter name and the check
                    // below returns null.
                    PlayerPrefs.SetInt("freeGameCompleted", 1);
                    PlayerPrefs.Save();

                    if (PlayerPrefs.GetInt("premium") == 1 && currentChapter <= 100)
                    {
                        nextLevel = playerName + "_" + 101 + "_" + 1;
                    }
                }

                if (!Application.CanStreamedLevelBeLoaded(nextLevel))
                {
                    return null;
                }
            }
        }

        return nextLevel;
    }

    /// <summary>
    /// Uses the same parsing as getNextLevel, so it needs the same player_chapter_level name shape.
    /// </summary>
    public virtual int getChapter()
    {
        string nameWithoutPlayer = Application.loadedLevelName.Substring(Application.loadedLevelName.IndexOf("_") + 1);
        int currentChapter = UnityBuiltins.parseInt(nameWithoutPlayer.Substring(0, nameWithoutPlayer.IndexOf("_")));
        
        return currentChapter;
    }
}
