/*
 * Button that pages the levels menu forward one chapter, the mirror of the back button: both keep
 * the shown chapter in the "currentChapter" preference, and each click shows the other button
 * again.
 */
using UnityEngine;

[System.Serializable]
public partial class paginatorFwdLevelsMenuScript : MonoBehaviour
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
        // The index is read again because the back button may have changed it since this button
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
        // With three chapters, index 1 becomes 2, the last one, so toggleButton then hides this
        // button.
        if (currentChapterIndex < chaptersArray.Length - 1)
            currentChapterIndex++;
        PlayerPrefs.SetInt("currentChapter", currentChapterIndex);
        toggleButton();
    }

    public virtual void toggleButton()
    {
        // This only hides the button; it is shown again by the back button's click.
        if (currentChapterIndex == chaptersArray.Length - 1)
            toggleVisibility(false);
    }

    public virtual void toggleVisibility(bool val)
    {
        renderer.enabled = val;
        // Turning off the collider as well stops clicks on the hidden button; only the renderers
        // of direct children are switched.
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
