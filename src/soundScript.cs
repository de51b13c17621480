/*
 * A sound toggle that flips the PlayerPrefs "sound" flag between 0 and 1, shows the matching icon,
 * asks genericSoundPlayer to apply its master volume and tells any musicPlayer to toggle its
 * music.
 */
using UnityEngine;

public class soundScript : MonoBehaviour
{
    public GameObject genericSound;
    public GameObject soundOn;
    public GameObject soundOff;

    void Start()
    {
    // The lookup by name replaces any value assigned in the inspector.
    genericSound = GameObject.Find("genericSoundPlayer");
    setIcon();
    setMasterVolume();
    }

    void Update()
    {
    }

    void OnMouseDown()
    {
        // A key that was never set reads as 0, so the first click turns sound on by storing 1.
        if (PlayerPrefs.GetInt("sound") == 0)
            PlayerPrefs.SetInt("sound", 1);
        else
            PlayerPrefs.SetInt("sound", 0);
        setIcon();
        setMasterVolume();
        // The message is sent only when a musicPlayer is present in the scene.
        if (GameObject.FindGameObjectWithTag("musicPlayer"))
       GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("toggleMusic");

    }

    void setIcon()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
        soundOn.SetActive(false);
        soundOff.SetActive(true);
        }
        else
        {
        soundOn.SetActive(true);
        soundOff.SetActive(false);
        }
    }

    void setMasterVolume()
    {

   genericSound.SendMessage("setMasterVolume");

    }
}
