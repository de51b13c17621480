/*
 * Plays the menu's swoosh and click sounds on request, and shortly after start applies the saved
 * sound setting to the listener and to its own source.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class menuSoundPlayerScript : MonoBehaviour
{
    public AudioClip swoosh;

    public AudioClip click;

    public virtual void Start()
    {
        StartCoroutine(setMasterVolume());
    }

    public virtual void Update()
    {
    }

    public virtual void playSwoosh()
    {
        audio.PlayOneShot(swoosh);
    }

    public virtual void playClick()
    {
        audio.PlayOneShot(click);
    }

    public virtual IEnumerator setMasterVolume()
    {
        yield return new WaitForSeconds(0.1f);
        // The setting is an int, so 1 gives full volume and 0 mutes; 0 is also what an unset key
        // reads.
        AudioListener.volume = PlayerPrefs.GetInt("sound");
        audio.volume = PlayerPrefs.GetInt("sound");
    }

    public virtual void Main()
    {
    }
}
