/*
 * Carries the chosen level name into the loading screen scene: the object survives the scene
 * change, and once a name is set, Update destroys it and loads that level. It also splits names of
 * the form name_chapter_id into their parts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class loadingScreenScript : MonoBehaviour
{
    private string levelToLoad;

    public virtual void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    public virtual void Update()
    {
        if (!string.IsNullOrEmpty(levelToLoad))
        {
            if (levelToLoad == "free_outro" || levelToLoad == "premium_outro")
                Destroy(GameObject.FindGameObjectWithTag("musicPlayer"));
            Destroy(gameObject);
            Application.LoadLevel(levelToLoad);
        }
    }

    public virtual IEnumerator setLevelToLoad(string val)
    {
        // Update sees the name only after this half-second wait.
        yield return new WaitForSeconds(0.5f);
        levelToLoad = val;
    }

    public virtual string getNextLevelName()
    {
        string s = levelToLoad;
        // For "forest_2_5" this returns "forest"; a name without an underscore makes Substring
        // throw.
        return s.Substring(0, s.IndexOf("_"));
    }

    public virtual int getNextLevelChapter()
    {
        string s = levelToLoad;
        string rest = s.Substring(s.IndexOf("_") + 1);
        // For "forest_2_5", rest is "2_5" and the chapter is 2; a part that isn't a number makes
        // int.Parse throw.
        int nextLevelChapter = int.Parse(rest.Substring(0, rest.IndexOf("_")));
        int nextLevelID = int.Parse(rest.Substring(rest.IndexOf("_") + 1));
        return nextLevelChapter;
    }

    public virtual void Main()
    {
    }
}
