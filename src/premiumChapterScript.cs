/*
 * Locks or unlocks a premium chapter each time it is enabled: without premium, all its direct
 * children are hidden and the shop button is shown; with premium, the reverse.
 */
using UnityEngine;

[System.Serializable]
public partial class premiumChapterScript : MonoBehaviour
{
    public GameObject goToshop;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnDisable()
    {
        // Disabling the chapter also hides the shop button, so the button doesn't stay visible
        // with other chapters.
        goToshop.SetActive(false);
    }

    public virtual void OnEnable()
    {
        checkAvailability();
    }

    public virtual void checkAvailability()
    {
        if (PlayerPrefs.GetInt("premium") != 1)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            goToshop.SetActive(true);
        }
        else
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }
            goToshop.SetActive(false);
        }
    }

    public virtual void Main()
    {
    }
}
