/*
 * Button that pages the levels menu back one chapter. It shares the current chapter index with the
 * forward button through the "currentChapter" preference, shows that button again on each click
 * and hides itself on the first chapter.
 */
using UnityEngine;

[System.Serializable]
public partial class paginatorBackLevelsMenuScript : MonoBehaviour
{
    public GameObject other;

    public GameObject[] chaptersArray;

    private int currentChapterIndex;

    public virtual void Start()
    {
        currentChapterIndex = PlayerPrefs.GetInt("currentChapter");
        toggleButton();
        enableNextChapter();
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playClick");
        other.SendMessage("toggleVisibility", true);
        // The index is read again because the forward button may have changed it since this button
        // last did.
        currentChapterIndex = PlayerPrefs.GetInt("currentChapter");
        disableCurrentChapter();
        updateIndex();
        enableNextChapter();
    }

    public virtual void enableNextChapter()
    {
        chaptersArray[currentChapterIndex].SetActive(true);
    }

    public virtual void disableCurrentChapter()
    {
        chaptersArray[currentChapterIndex].SetActive(false);
    }

    public virtual void updateIndex()
    {
        // The index never drops below 0.
        if (currentChapterIndex > 0)
            currentChapterIndex--;
        PlayerPrefs.SetInt("currentChapter", currentChapterIndex);
        toggleButton();
    }

    public virtual void toggleButton()
    {
        // This only hides the button; it reappears when the forward button sends
        // toggleVisibility(true).
        if (currentChapterIndex == 0)
            toggleVisibility(false);
    }

    public virtual void toggleVisibility(bool val)
    {
        // Turning off the collider as well stops clicks on the hidden button; only the renderers
        // of direct children are switched.
        renderer.enabled = val;
        collider.enabled = val;
        foreach (Transform child in transform)
        {
            child.renderer.enabled = val;
        }
    }

    public virtual void Main()
    {
    }
}
